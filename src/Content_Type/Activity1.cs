/*
 * Hosts a launcher game in an Android activity and forwards platform callbacks (menus, activity
 * results, permissions, sensors, location) to whichever game core is loaded. Each forwarder reads
 * the shared LoadedCore instance: it calls GameMain directly when it is set, else invokes the
 * matching reflected method on Core, else drops the event. GamesList builds a file index on the
 * thread pool, from either a document-tree URI or a plain directory, into two dictionaries keyed
 * by lower-cased path, and Activity1.ReadAllBytes serves bytes from that index. A folder picked
 * through the system tree picker comes back via Activity1.OnActivityResult to GamesList, which
 * indexes it and may record it in a games.cfg list. CrashHandler sits in front of the previous
 * uncaught-exception handler, appends device details to a log, writes it and then passes the
 * exception on.
 */
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using Content_Type;
/// <summary>
/// Shared holder for the running game core, with two ways to reach it: a typed GameMain reference,
/// or an untyped Core object plus MethodInfo handles invoked through reflection.
/// </summary>
public class LoadedCore {
    
    /// <summary>
    /// When non-null, every forwarder in this file calls it directly and ignores Core and the
    /// MethodInfo fields.
    /// </summary>
    public GameDreamFactoryAndroidBase.GameBase GameMain;
    /// <summary>
    /// Target object for the reflected MethodInfo fields; it is consulted only while GameMain is
    /// null.
    /// </summary>
    public object Core;
    public MethodInfo UpdateMethod;
    
    public MethodInfo DrawMethod;
    
    public MethodInfo UnloadContentMethod;
    
    public MethodInfo OnSensorChangedMethod;
    
    public MethodInfo OnLocationChangedMethod;
    
    public MethodInfo OnCreateOptionsMenuMethod;
    
    public MethodInfo OnOptionsItemSelectedMethod;
    
    /// <summary>
    /// Invoked by GamesList with (message code, 1, null), where the code is 6 when loading starts
    /// and 7 when it finishes.
    /// </summary>
    public MethodInfo NotifyMethod;
    
    /// <summary>
    /// Invoked with the array (requestCode, resultCode, data) in that order, so the reflected
    /// method's parameters must match that order.
    /// </summary>
    public MethodInfo OnActivityResultMethod;
    
    public MethodInfo OnRequestPermissionsResultMethod;
    
    /// <summary>
    /// Created at type initialization with every field null, so nothing is forwarded until a core
    /// fills GameMain or Core and its methods.
    /// </summary>
    public static LoadedCore InstanceField = new LoadedCore();
    
}
namespace Content_Type {
    using Android.App;
    using Android.Content;
    using Android.Content.PM;
    using Android.Hardware;
    using Android.Locations;
    using Android.OS;
    using Android.Provider;
    using Android.Runtime;
    using Android.Views;
    using AndroidX.DocumentFile.Provider;
    using GameDreamFactoryAndroidBase;
    using Microsoft.Xna.Framework;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using Activity = Android.App.Activity;

    /// <summary>
    /// Landscape is fixed, and orientation and screen-size changes are declared as handled, so
    /// Android does not recreate the activity on rotation; the static InstanceField keeps pointing
    /// at a live activity.
    /// </summary>
    [Activity(Label = "游戏梦工厂", MainLauncher = true, Icon = "@drawable/icon", Theme = "@style/Theme.Splash", AlwaysRetainTaskState = true, LaunchMode = LaunchMode.SingleInstance, ScreenOrientation = ScreenOrientation.Landscape, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]

    public class Activity1 : ActivityBase
    {
        
        /// <summary>
        /// Null until OnCreate runs; GamesList and IndexedFile take their Context, ContentResolver
        /// and StartActivityForResult from it.
        /// </summary>
        public static AndroidGameActivity InstanceField;
        
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // InstanceField has to be set before the game runs, because GamesList starts
            // activities and resolves content through it.
            InstanceField = this;
            LauncherGame game = new LauncherGame();
            // The game exposes its Android view through its service container, and that view
            // becomes the activity's content before Run starts the game.
            View view = (View)game.Services.GetService(typeof(View));
            SetContentView(view);
            game.Run();
            // Installs the crash handler with this activity; init keeps only the application
            // context.
            CrashHandler.GetInstance().init(this);
        }
        
        public override void GetAllFiles(string path, Dictionary<string, byte[]> files)
        {
            // A null path skips reloading and just lists the current index; a whitespace-only path
            // makes OpenFolder open the folder picker instead.
            if (path != null)
            {
                GamesList.OpenFolder(path);
            }
            // OpenFolder only queues the load on the thread pool, so this loop sees whatever
            // the index holds at that moment. Keys map to null because only the names are listed
            // here.
            foreach (KeyValuePair<string, IndexedFile> kv in GamesList.CurrentFiles)
            {
                files[kv.Key] = null;
            }
        }
        
        /// <summary>
        /// The lookup is an exact match against lower-cased keys, so a path such as
        /// "/MyGames/A.bin" is found only if passed as "/mygames/a.bin". An unknown path returns
        /// null; known files read their bytes on first access and cache them.
        /// </summary>
        public override byte[] ReadAllBytes(string path)
        {
            IndexedFile file;
            if (GamesList.AllFiles.TryGetValue(path, out file))
            {
                return file.Bytes;
            }
            return null;
        }
        
        public override void RegisterListener(Sensor sensor, SensorDelay delay)
        {
            SensorManager sensorManager = (SensorManager)this.GetSystemService(SensorService);
            // Each registration creates a new SensorListener, and each of them forwards to the
            // same LoadedCore target.
            sensorManager.RegisterListener(new SensorListener(), sensor, delay);
        }
        
        public override void RequestLocationUpdates(string provider, long minTime, float minDistance)
        {
            LocationManager manager = (LocationManager)this.GetSystemService(LocationService);
            // Each request creates a new LocationListener that forwards fixes to the loaded core.
            manager.RequestLocationUpdates(provider, minTime, minDistance, new LocationListener());
        }
        
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Events go to GameMain when it is set. Otherwise they go through the reflected method
            // invoked on Core, and if neither is set nothing is forwarded. The
            // base call always follows.
            if (LoadedCore.InstanceField.GameMain != null)
            {
                LoadedCore.InstanceField.GameMain.OnCreateOptionsMenu(menu);
            }
            else if (LoadedCore.InstanceField.OnCreateOptionsMenuMethod != null)
            {
                LoadedCore.InstanceField.OnCreateOptionsMenuMethod.Invoke(LoadedCore.InstanceField.Core, new object[] {
                            menu});
            }
            return base.OnCreateOptionsMenu(menu);
        }
        
        /// <summary>
        /// Uses the same dispatch order as OnCreateOptionsMenu; the core's return value is
        /// discarded, so the result always comes from the base call.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (LoadedCore.InstanceField.GameMain != null)
            {
                LoadedCore.InstanceField.GameMain.OnOptionsItemSelected(item);
            }
            else if (LoadedCore.InstanceField.OnOptionsItemSelectedMethod != null)
            {
                LoadedCore.InstanceField.OnOptionsItemSelectedMethod.Invoke(LoadedCore.InstanceField.Core, new object[] {
                            item});
            }
            return base.OnOptionsItemSelected(item);
        }
        
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // Order of handling: the game core first, then the base activity, then GamesList.
            if (LoadedCore.InstanceField.GameMain != null)
            {
                LoadedCore.InstanceField.GameMain.OnActivityResult(requestCode, resultCode, data);
            }
            else if (LoadedCore.InstanceField.OnActivityResultMethod != null)
            {
                LoadedCore.InstanceField.OnActivityResultMethod.Invoke(LoadedCore.InstanceField.Core, new object[] {
                            requestCode,
                            resultCode,
                            data});
            }
            base.OnActivityResult(requestCode, resultCode, data);
            // GamesList sees every result after the game does, but it only acts on its own request
            // code.
            GamesList.OnActivityResult(requestCode, resultCode, data);
        }
        
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            if (LoadedCore.InstanceField.GameMain != null)
            {
                LoadedCore.InstanceField.GameMain.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
            else if (LoadedCore.InstanceField.OnRequestPermissionsResultMethod != null)
            {
                LoadedCore.InstanceField.OnRequestPermissionsResultMethod.Invoke(LoadedCore.InstanceField.Core, new object[] {
                            requestCode,
                            permissions,
                            grantResults});
            }
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            // The library folder is rescanned only when the storage request returns exactly one
            // result and it is granted; an empty result array, as on a cancelled request, falls
            // through.
            if (requestCode == LauncherGame.StoragePermissionRequestCode && grantResults.Length == 1 && grantResults[0] == Permission.Granted)
            {
                LauncherGame.InstanceField.SearchLibsFolder();
            }
        }
    }

    /// <summary>
    /// Sensor callback object passed to SensorManager; unlike the activity forwarders, it returns
    /// right after calling GameMain.
    /// </summary>
    public class SensorListener : Java.Lang.Object, Android.Hardware.ISensorEventListener
    {
        
        public void OnSensorChanged(SensorEvent sensorEvent)
        {
            if (LoadedCore.InstanceField.GameMain != null)
            {
                LoadedCore.InstanceField.GameMain.OnSensorChanged(sensorEvent);
                return;
            }
            if (LoadedCore.InstanceField.OnSensorChangedMethod != null)
            {
                LoadedCore.InstanceField.OnSensorChangedMethod.Invoke(LoadedCore.InstanceField.Core, new object[] {
                            sensorEvent});
            }
        }
        
        /// <summary>
        /// Accuracy changes are not forwarded to the core.
        /// </summary>
        public void OnAccuracyChanged(Sensor sensor, [GeneratedEnum()] SensorStatus accuracy)
        {
        }
    }

    public class LocationListener : Java.Lang.Object, Android.Locations.ILocationListener
    {
        
        /// <summary>
        /// Same dispatch as the sensor listener: GameMain if set, else the reflected method on
        /// Core.
        /// </summary>
        public void OnLocationChanged(Location location)
        {
            if (LoadedCore.InstanceField.GameMain != null)
            {
                LoadedCore.InstanceField.GameMain.OnLocationChanged(location);
                return;
            }
            if (LoadedCore.InstanceField.OnLocationChangedMethod != null)
            {
                LoadedCore.InstanceField.OnLocationChangedMethod.Invoke(LoadedCore.InstanceField.Core, new object[] {
                            location});
            }
        }
        
        /// <summary>
        /// Provider enable, disable and status changes are ignored; only new locations reach the
        /// core.
        /// </summary>
        public void OnProviderDisabled(string provider)
        {
        }
        
        public void OnProviderEnabled(string provider)
        {
        }
        
        public void OnStatusChanged(string provider, [GeneratedEnum()] Availability status, Bundle extras)
        {
        }
    }
    
    /// <summary>
    /// Process-wide handler for uncaught Java exceptions, reached through a single instance. init
    /// records the handler it replaces, and each crash appends to the same log buffer, writes the
    /// whole buffer to logCrash.txt, then calls the recorded handler.
    /// </summary>
    public class CrashHandler : Java.Lang.Object, Java.Lang.Thread.IUncaughtExceptionHandler
    {
        
        private static Java.Lang.Thread.IUncaughtExceptionHandler previousHandler;
        
        private Context appContext;
        
        /// <summary>
        /// Holds the start line added by init plus every crash entry, so each write contains the
        /// full session log so far.
        /// </summary>
        private StringBuilder log = new StringBuilder();
        
        private static CrashHandler instance = new CrashHandler();
        
        private CrashHandler() : 
                base()
        {
        }
        
        public static CrashHandler GetInstance()
        {
            return instance;
        }
        
        public void init(Context context)
        {
            // The current default must be read before it is replaced, otherwise the handler
            // chained to later would be this object itself.
            previousHandler = Java.Lang.Thread.DefaultUncaughtExceptionHandler;
            Java.Lang.Thread.DefaultUncaughtExceptionHandler = this;
            // Keeps the application context rather than the activity, so the package manager
            // lookup does not depend on the activity still being alive.
            appContext = context.ApplicationContext;
            log.AppendLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " 开始捕获");
        }
        
        /// <summary>
        /// Two separate try blocks: a failure while gathering device details is written into the
        /// log, and a failure while writing the file still lets the previous handler run.
        /// </summary>
        public void UncaughtException(Java.Lang.Thread thread, Java.Lang.Throwable ex)
        {
            try
            {
                log.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " 捕获到异常：" + ex);
                //最重要的东西先写据
                if (Android.OS.Environment.ExternalStorageState != Android.OS.Environment.MediaMounted)
                {
                    //没有SD卡
                    log.Append("没有SD卡，直接返回：" + Android.OS.Environment.ExternalStorageState);
                    // The device details are skipped; the file write below fails quietly and the
                    // previous handler is still called.
                }
                else
                {
                    //记录 版本
                    PackageInfo pi = appContext.PackageManager.GetPackageInfo(appContext.PackageName, Android.Content.PM.PackageInfoFlags.Activities);
                    log.AppendLine("当前版本号App Version:" + pi.VersionName + "_" + pi.VersionCode.ToString());
                    log.AppendLine("当前系统OS version:" + Android.OS.Build.VERSION.Release + "_" + Android.OS.Build.VERSION.SdkInt.ToString());
                    log.AppendLine("制造商Vendor:" + Android.OS.Build.Manufacturer);
                    log.AppendLine("手机型号Model:" + Android.OS.Build.Model);
                    log.AppendLine("CPU架构CPU ABI:" + Android.OS.Build.CpuAbi);
                }
            } catch (Exception e)
            {
                log.AppendLine("catch：" + e);
            }
            try
            {
                LauncherGame.WriteLog("logCrash.txt", log);
            } catch (Exception)
            {
            }
            // Chains to whatever handler was installed before init, so that handler still sees the
            // exception; if there was none, the method just returns after logging.
            if (previousHandler != null)
            {
                previousHandler.UncaughtException(thread, ex);
            }
        }
    }

    /// <summary>
    /// Static file index and game-folder list. Loads run on the thread pool, and each one clears
    /// CurrentFiles, fills both dictionaries and sends start and finish notifications to the core.
    /// Folders picked through the tree picker can be appended to games.cfg.
    /// </summary>
    public class GamesList
    {
        
        /// <summary>
        /// Lets OnActivityResult tell the tree-picker result apart from the other results Activity1
        /// passes through.
        /// </summary>
        private const int OpenDocumentTreeRequestCode = 3;
        
        private const string fileName = "games.cfg";
        
        /// <summary>
        /// Guards AddLine so it writes at most once per process; later picks do not touch the
        /// config file, even for a different folder.
        /// </summary>
        private static bool _lineAdded = false;
        
        /// <summary>
        /// Stripped from a primary-storage tree URI to leave its encoded folder path, for example
        /// "...tree/primary%3AMyGames" becomes "MyGames".
        /// </summary>
        private const string TreeUriPrefix = "content://com.android.externalstorage.documents/tree/primary%3A";
        
        /// <summary>
        /// Set false when each background load starts and true when it ends.
        /// </summary>
        public static bool IndexingDone;
        
        /// <summary>
        /// Message codes sent to the core through Notify around each indexing pass.
        /// </summary>
        private const int LoadingStartedMessage = 6;
        
        private const int LoadingFinishedMessage = 7;
        
        /// <summary>
        /// Opens the system tree picker with an initial location under Android/data and asks it to
        /// show internal storage; the choice comes back through Activity1.OnActivityResult with
        /// request code 3.
        /// </summary>
        private static void RequestFolderAccess()
        {
            Intent intent = new Intent(Intent.ActionOpenDocumentTree);
            intent.PutExtra(Intent.ExtraTitle, "选择文件夹");
            Android.Net.Uri uri = Android.Net.Uri.Parse("content://com.android.externalstorage.documents/document/primary%3AAndroid%2Fdata");
            intent.PutExtra(DocumentsContract.ExtraInitialUri, uri);
            intent.PutExtra("android.content.extra.SHOW_ADVANCED", true);
            Activity1.InstanceField.StartActivityForResult(intent, OpenDocumentTreeRequestCode);
        }
        
        public static void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // A cancelled picker or a result without data is ignored.
            if (requestCode == OpenDocumentTreeRequestCode && (resultCode == Result.Ok) && (data != null))
            {
                Android.Net.Uri treeUri = data.Data;
                // The folder is walked on the thread pool so the picker result returns at once.
                // IndexingDone is false for the whole walk and true again once it ends.
                ThreadPool.QueueUserWorkItem(m =>
                {
                    IndexingDone = false;
                    LoadFromTree(treeUri);
                    // Builds the URI of the tree's "data" child, e.g. a tree ending
                    // "primary%3AMyGames" gives id "MyGames" and a document
                    // ".../document/primary%3AMyGames%2Fdata"; the tree is recorded only when that
                    // child exists.
                    string id = treeUri.ToString().Replace(TreeUriPrefix, "");
                    Android.Net.Uri uri_data = Android.Net.Uri.Parse(treeUri?.ToString() + "/document/primary%3A" + id + "%2Fdata");
                    var dir = DocumentFile.FromTreeUri(Activity1.InstanceField, uri_data);
                    if (dir.Exists())
                    {
                        AddLine(treeUri?.ToString() ?? "");
                    }
                    IndexingDone = true;
                });
            }
        }
        
        /// <summary>
        /// Cumulative index across all loads, keyed by lower-cased full path; the concurrent
        /// dictionaries let pool threads write while other threads read.
        /// </summary>
        public static ConcurrentDictionary<string, IndexedFile> AllFiles = new ConcurrentDictionary<string, IndexedFile>();
        
        /// <summary>
        /// Files from the most recent load only; cleared at the start of each load.
        /// </summary>
        public static ConcurrentDictionary<string, IndexedFile> CurrentFiles = new ConcurrentDictionary<string, IndexedFile>();
        
        /// <summary>
        /// Appends one config entry unless it is already listed as a value. A file missing its
        /// trailing newline gets one first, and when no games.cfg exists a new one is written whose
        /// first line is "[Games]", which GetFile later skips.
        /// </summary>
        private static void AddLine(string line)
        {
            if (_lineAdded)
            {
                return;
            }
            _lineAdded = true;
            GetFile(out string dirPath, out string filePath, out string text, out Dictionary<string, string> games);
            if (dirPath != null)
            {
                string add_str = line + "\r\n";
                if (filePath != null)
                {
                    if (!games.ContainsValue(line))
                    {
                        if (!text.EndsWith('\n'))
                        {
                            add_str = "\r\n" + add_str;
                        }
                        File.AppendAllText(filePath, add_str);
                    }
                }
                else
                {
                    File.WriteAllText(dirPath + fileName, "[Games]\r\n" + add_str);
                }
            }
        }
        
        /// <summary>
        /// Drops every line exactly equal to entry and rewrites the file only if one matched. The
        /// rewrite also removes blank lines and turns all line endings into "\r\n". Nothing happens
        /// when no config file exists.
        /// </summary>
        public static void RemoveLine(string entry)
        {
            GetFile(out string dirPath, out string filePath, out string text, out Dictionary<string, string> games);
            if (text != null)
            {
                Boolean contains = false;
                StringBuilder stringBuilder = new StringBuilder();
                foreach (string line in text.Split(new char[] {
                                '\r',
                                '\n'}, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (line == entry)
                    {
                        contains = true;
                        continue;
                    }
                    stringBuilder.Append(line + "\r\n");
                }
                if (contains)
                {
                    File.WriteAllText(filePath, stringBuilder.ToString());
                }
            }
        }
        
        public static void GetFile(out string dirPath, out string filePath, out string text, out Dictionary<string, string> games)
        {
            dirPath = null;
            filePath = null;
            text = null;
            games = null;
            // The visible folder is checked before the hidden ".!" one. When neither exists the
            // visible one is created, and filePath, text and games stay null, which
            // makes AddLine write a new config file.
            var parentDir = "/sdcard/!GameDreamFactory/";
            if (Directory.Exists(parentDir))
            {
                dirPath = parentDir;
            }
            else
            {
                parentDir = "/sdcard/.!GameDreamFactory/";
                if (Directory.Exists(parentDir))
                {
                    dirPath = parentDir;
                }
            }
            if (dirPath == null)
            {
                dirPath = "/sdcard/!GameDreamFactory/Games/";
                Directory.CreateDirectory(dirPath);
                return;
            }
            dirPath = dirPath + "Games/";
            Directory.CreateDirectory(dirPath);
            // When the folder exists but games.cfg does not, filePath stays null as well, so
            // AddLine creates the file here.
            string configPath = dirPath + fileName;
            if (File.Exists(configPath))
            {
                filePath = configPath;
                text = File.ReadAllText(filePath);
                games = new Dictionary<string, string>();
                string[] lines = text.Split(new char[] {
                                '\r',
                                '\n'}, StringSplitOptions.RemoveEmptyEntries);
                Int32 counter = 0;
                for (int i = 1; i < lines.Length; i++)
                {
                    var line = lines[i].Trim();
                    if (string.IsNullOrWhiteSpace(line) || line[0] == ';' || line[0] == '；')
                    {
                        continue;
                    }
                    if (line.StartsWith("content:") || (Directory.Exists(line) && Directory.Exists(line + "/data")) || (File.Exists(line)))
                    {
                        counter++;
                        games[counter.ToString() + " " + ToPrintable(Path.GetFileName(Uri.UnescapeDataString(line.Replace(TreeUriPrefix, ""))))] = line;
                    }
                }
            }
        }
        
        /// <summary>
        /// Replaces each character outside printable ASCII with '*', one for one, so length is
        /// preserved; "café" becomes "caf*".
        /// </summary>
        public static string ToPrintable(string source)
        {
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < source.Length; i++)
            {
                char c = source[i];
                // The whole printable ASCII range, from space to tilde.
                string allowedChars = " !\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~";
                if (allowedChars.Contains(c))
                {
                    stringBuilder.Append(c);
                }
                else
                {
                    stringBuilder.Append('*');
                }
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// AllFiles is never cleared, so this stays true after the first load that finds any file.
        /// </summary>
        public static bool HasFiles
        {
            get
            {
                return AllFiles.Count != 0;
            }
        }

        /// <summary>
        /// Chooses the source on a pool thread: whitespace opens the picker, a "content:" string is
        /// loaded as a document tree, and anything else is walked as a filesystem directory.
        /// </summary>
        public static void OpenFolder(string path)
        {
            ThreadPool.QueueUserWorkItem(m =>
            {
                IndexingDone = false;
                if (string.IsNullOrWhiteSpace(path))
                {
                    LoadFromTree(null);
                }
                else if (path.StartsWith("content:"))
                {
                    LoadFromTree(Android.Net.Uri.Parse(path));
                }
                else
                {
                    CurrentFiles.Clear();
                    IndexedFile folder = new IndexedFile() { FullPath = path, };
                    NotifyLoadingStarted();
                    try
                    {
                        // Errors from the directory walk are only printed, so a partial index
                        // stays in place and the finished notification still goes out.
                        AddDirectoryFiles(folder);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                    }
                    NotifyLoadingFinished();
                }
                IndexingDone = true;
            });
        }
        
        /// <summary>
        /// Takes persistable read and write permission on the tree, so a URI saved in games.cfg
        /// stays usable across restarts. Any failure, such as a lost grant, prints the error and
        /// reopens the picker.
        /// </summary>
        private static void LoadFromTree(Android.Net.Uri treeUri)
        {
            if (treeUri != null)
            {
                try
                {
                    CurrentFiles.Clear();
                    var takeFlags = ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission;
                    Activity1.InstanceField.ContentResolver?.TakePersistableUriPermission(treeUri, takeFlags);
                    DocumentFile documentFile = DocumentFile.FromTreeUri(Activity1.InstanceField, treeUri);
                    // Keys from a tree look like "/" + tree name + "/" + relative path,
                    // lower-cased.
                    IndexedFile root = new IndexedFile() { DocumentFile = documentFile, FullPath = "/" + documentFile.Name };
                    NotifyLoadingStarted();
                    AddDocumentFiles(root);
                    NotifyLoadingFinished();
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    RequestFolderAccess();
                }
            }
            else
            {
                RequestFolderAccess();
            }
        }
        
        /// <summary>
        /// Same dispatch preference as the activity forwarders; the arguments are the message code,
        /// 1 and null.
        /// </summary>
        private static void NotifyLoadingStarted()
        {
            if (LoadedCore.InstanceField.GameMain != null)
            {
                LoadedCore.InstanceField.GameMain.Notify(LoadingStartedMessage, 1, null);
                return;
            }
            if (LoadedCore.InstanceField.NotifyMethod != null)
            {
                LoadedCore.InstanceField.NotifyMethod.Invoke(LoadedCore.InstanceField.Core, new object[] {
                            LoadingStartedMessage,
                            1,
                            null});
            }
        }

        private static void NotifyLoadingFinished()
        {
            if (LoadedCore.InstanceField.GameMain != null)
            {
                LoadedCore.InstanceField.GameMain.Notify(LoadingFinishedMessage, 1, null);
                return;
            }
            if (LoadedCore.InstanceField.NotifyMethod != null)
            {
                LoadedCore.InstanceField.NotifyMethod.Invoke(LoadedCore.InstanceField.Core, new object[] {
                            LoadingFinishedMessage,
                            1,
                            null});
            }
        }

        /// <summary>
        /// Recursive depth-first walk of the document tree; entries that are neither directory nor
        /// file are skipped.
        /// </summary>
        private static void AddDocumentFiles(IndexedFile folder)
        {
            foreach (var item in folder.DocumentFile.ListFiles())
            {
                IndexedFile entry = new IndexedFile() { DocumentFile = item, FullPath = folder.FullPath + "/" + item.Name };
                if (item.IsDirectory)
                {
                    AddDocumentFiles(entry);
                }
                else if (item.IsFile)
                {
                    string key = entry.FullPath.ToLower();
                    AllFiles[key] = entry;
                    // Both maps get the same object. CurrentFiles is cleared on each load,
                    // while AllFiles is not, so files from earlier loads can still be read.
                    CurrentFiles[key] = entry;
                }
            }
        }
        
        /// <summary>
        /// Walks subdirectories before the files of each folder; keys are full filesystem paths in
        /// lower case, and their bytes are read later with File.ReadAllBytes.
        /// </summary>
        private static void AddDirectoryFiles(IndexedFile folder)
        {
            foreach (var item in Directory.GetDirectories(folder.FullPath))
            {
                AddDirectoryFiles(new IndexedFile() { FullPath = item, });
            }
            foreach (var item in Directory.GetFiles(folder.FullPath))
            {
                IndexedFile file = new IndexedFile() { FullPath = item };
                string key = item.ToLower();
                AllFiles[key] = file;
                CurrentFiles[key] = file;
            }
        }
    }
    
    /// <summary>
    /// One index entry, backed by either a DocumentFile or a filesystem path, whose contents are
    /// read lazily.
    /// </summary>
    public class IndexedFile
    {
        
        public AndroidX.DocumentFile.Provider.DocumentFile DocumentFile;
        
        public string FullPath;
        
        private byte[] _bytes;
        
        public byte[] Bytes
        {
            get
            {
                // A failed read throws and leaves _bytes null, so the next access tries again; an
                // entry with neither source returns null.
                if (_bytes == null)
                {
                    if (DocumentFile != null && !DocumentFile.IsDirectory)
                    {
                        _bytes = ReadAllBytes(DocumentFile.Uri);
                    }
                    else if (!string.IsNullOrWhiteSpace(FullPath))
                    {
                        _bytes = File.ReadAllBytes(FullPath);
                    }
                }
                return _bytes;
            }
        }
        
        /// <summary>
        /// Any exception reaches the Bytes caller, but the finally block closes the stream either
        /// way.
        /// </summary>
        private static byte[] ReadAllBytes(Android.Net.Uri uri)
        {
            Stream stream = null;
            try
            {
                stream = Activity1.InstanceField.ContentResolver.OpenInputStream(uri);
                // A content resolver's stream can't tell its Length, so it is read to its end.
                MemoryStream bytes = new MemoryStream();
                stream.CopyTo(bytes);
                return bytes.ToArray();
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }
    }
}
