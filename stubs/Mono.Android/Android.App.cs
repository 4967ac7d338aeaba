// Stand-in for Android.App of Mono.Android: the activity as the Android host drives it.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.DocumentFile.Provider;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
    }

    public class Application : Context
    {
        internal Application(string packageName)
        {
            this.packageName = packageName;
        }
    }

    public class Activity : Context
    {
        public override Context ApplicationContext => application ??= new Application(PackageName);
        private Application application;

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        /// <summary>
        /// This SetContentView shows nothing, unlike Android's, which makes the view the activity's
        /// content.
        /// </summary>
        public virtual void SetContentView(View view)
        {
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        /// <summary>
        /// Plays the system folder picker: its user names a folder under /sdcard on the console,
        /// and the answer comes back through OnActivityResult; an empty answer cancels.
        /// </summary>
        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            if (intent.Action != Intent.ActionOpenDocumentTree)
            {
                // Any other intent is dropped here without a result, whereas Android starts the
                // matching activity or throws ActivityNotFoundException.
                return;
            }
            Console.WriteLine("Choose a folder under " + DocumentFile.StorageRoot + " (empty to cancel):");
            var folder = Console.ReadLine()?.Trim().Trim('/');
            if (string.IsNullOrEmpty(folder))
            {
                // The result arrives before StartActivityForResult returns, whereas Android calls
                // OnActivityResult later, once the picker has closed.
                OnActivityResult(requestCode, Result.Canceled, null);
            }
            else
            {
                OnActivityResult(requestCode, Result.Ok, new Intent(null) { Data = DocumentFile.TreeUriOf(folder) });
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Name { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool AlwaysRetainTaskState { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
    }
}
