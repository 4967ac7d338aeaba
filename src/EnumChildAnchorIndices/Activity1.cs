/*
 * Hosts the launcher as the app's main activity: OnCreate creates LauncherGame, shows its view,
 * runs it and installs the crash handler. The game's file requests are answered from the static
 * GamesList index, and its sensor and location requests go to system services. Menu,
 * activity-result and permission callbacks go first to CoreBinding's GameMain when it is set,
 * otherwise to the matching reflected method on Core when that exists, and then to the base class.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Hardware;
using Android.Locations;
using Android.OS;
using Android.Views;
using GameDreamFactoryAndroidBase;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using Application = Android.App.Application;
using Environment = Android.OS.Environment;
using Uri = Android.Net.Uri;
using Build = Android.OS.Build;

namespace EnumChildAnchorIndices
{
    [Activity(Label = "游戏梦工厂", Name = "com.GameDreamFactoryAndroid.activities.MainActivity",
        MainLauncher = true, Icon = "@drawable/icon", Theme = "@style/Theme.Splash",
        AlwaysRetainTaskState = true, LaunchMode = LaunchMode.SingleInstance,
        ScreenOrientation = ScreenOrientation.Sensor, ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable }, DataScheme = "GameDreamFactory")]
    public class Activity1 : ActivityBase
    {
        // Set in OnCreate. GamesList and IndexedFile use it to start the folder picker and to
        // reach the ContentResolver, so they depend on OnCreate having run.
        public static AndroidGameActivity InstanceField;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            InstanceField = this;
            var game = new LauncherGame();
            // The view comes from the game's service container, so the game has to exist before
            // the content view can be set.
            var view = (View)game.Services.GetService(typeof(View));
            SetContentView(view);
            game.Run();
            // init keeps the application context and chains whichever default handler was
            // installed before it.
            CrashHandler.GetInstance().init(this);
        }

        // Lists the current scan's files as keys with null values; their contents are fetched
        // separately through ReadAllBytes. A non-null path starts a new scan first. Keys already
        // in files are kept, so the dictionary only grows.
        public override void GetAllFiles(string path, Dictionary<string, byte[]> files)
        {
            if (path != null)
            {
                // Scanning runs on the thread pool, so this loop may see CurrentFiles before the new
                // scan fills it.
                GamesList.OpenFolder(path);
            }
            foreach (var item in GamesList.CurrentFiles)
            {
                files[item.Key] = null;
            }
        }


        // Looks up any file indexed so far by exact key, which is the lower-cased path GamesList
        // stored. An unknown path gives null; a found file is read on first access and then kept.
        public override byte[] ReadAllBytes(string path)
        {
            if (GamesList.AllFiles.TryGetValue(path, out var control))
            {
                return control.Bytes;
            }
            else
            {
                return null;
            }
        }


        // Each call registers a new SensorListener at the given delay.
        public override void RegisterListener(Sensor sensor, SensorDelay delay)
        {
            var sensorManager = (SensorManager)GetSystemService(Context.SensorService);
            sensorManager.RegisterListener(new SensorListener(), sensor, delay);
        }


        // minTime in milliseconds and minDistance in metres are the least interval and movement
        // between updates, which go to a new LocationListener.
        public override void RequestLocationUpdates(string provider, long minTime, float minDistance)
        {
            var locationManager = (LocationManager)GetSystemService(Context.LocationService);
            locationManager.RequestLocationUpdates(provider, minTime, minDistance, new LocationListener());
        }

        // The return value is always the base class's, whatever the game does with the menu.
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            if (CoreBinding.InstanceField.GameMain != null)
            {
                CoreBinding.InstanceField.GameMain.OnCreateOptionsMenu(menu);
            }
            else if (CoreBinding.InstanceField.OnCreateOptionsMenuMethod != null)
            {
                CoreBinding.InstanceField.OnCreateOptionsMenuMethod.Invoke(CoreBinding.InstanceField.Core, new Object[] { menu });
            }
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (CoreBinding.InstanceField.GameMain != null)
            {
                CoreBinding.InstanceField.GameMain.OnOptionsItemSelected(item);
            }
            else if (CoreBinding.InstanceField.OnOptionsItemSelectedMethod != null)
            {
                CoreBinding.InstanceField.OnOptionsItemSelectedMethod.Invoke(CoreBinding.InstanceField.Core, new Object[] { item });
            }
            return base.OnOptionsItemSelected(item);
        }
        // GamesList runs after the game and the base class, and acts only on its own folder-picker
        // request code.
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (CoreBinding.InstanceField.GameMain != null)
            {
                CoreBinding.InstanceField.GameMain.OnActivityResult(requestCode, resultCode, data);
            }
            else if (CoreBinding.InstanceField.OnActivityResultMethod != null)
            {
                CoreBinding.InstanceField.OnActivityResultMethod.Invoke(CoreBinding.InstanceField.Core, new Object[] { requestCode, resultCode, data });
            }
            base.OnActivityResult(requestCode, resultCode, data);
            GamesList.OnActivityResult(requestCode, resultCode, data);
        }

        // The game sees the result before the storage request code is checked here.
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            if (CoreBinding.InstanceField.GameMain != null)
            {
                CoreBinding.InstanceField.GameMain.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
            else if (CoreBinding.InstanceField.OnRequestPermissionsResultMethod != null)
            {
                CoreBinding.InstanceField.OnRequestPermissionsResultMethod.Invoke(CoreBinding.InstanceField.Core, new Object[] { requestCode, permissions, grantResults });
            }
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            // Only a single granted permission for this request code triggers SearchLibsFolder;
            // any denial or multiple results do nothing.
            if (requestCode == LauncherGame.StoragePermissionRequestCode)
            {
                if (grantResults.Length == 1 && grantResults[0] == Permission.Granted)
                {
                    LauncherGame.InstanceField.SearchLibsFolder();
                }
            }
        }
    }
}
