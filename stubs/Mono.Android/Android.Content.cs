// Stand-in for Android.Content and Android.Content.PM of Mono.Android.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Hardware;
using Android.Locations;
using Android.Content.PM;
using AndroidX.DocumentFile.Provider;
using Uri = Android.Net.Uri;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string SensorService = "sensor";
        public const string LocationService = "location";

        // One device a process: every context gets the same system services.
        private static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>
        {
            [SensorService] = new SensorManager(),
            [LocationService] = new LocationManager(),
        };
        private static readonly ContentResolver contentResolver = new ContentResolver();

        protected string packageName;

        /// <summary>
        /// The package name here is the assembly name of the context's runtime type, whereas
        /// Android takes it from the app's manifest.
        /// </summary>
        public virtual string PackageName => packageName ??= GetType().Assembly.GetName().Name;

        public virtual Context ApplicationContext => this;

        public ContentResolver ContentResolver => contentResolver;

        public PackageManager PackageManager { get; } = new PackageManager();

        public Java.Lang.Object GetSystemService(string name) => services.TryGetValue(name, out var service) ? service : null;
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 1,
        GrantWriteUriPermission = 2,
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionOpenDocumentTree = "android.intent.action.OPEN_DOCUMENT_TREE";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        public Intent(string action)
        {
            Action = action;
        }

        public string Action { get; }
        public Uri Data { get; set; }
        private readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public Intent PutExtra(string name, object value)
        {
            extras[name] = value;
            return this;
        }
    }

    /// <summary>
    /// Resolves the external storage documents provider's URIs to the files under /sdcard.
    /// </summary>
    public class ContentResolver
    {
        public List<Uri> PersistedUriPermissions { get; } = new List<Uri>();

        public Stream OpenInputStream(Uri uri) => new Android.Runtime.InputStreamInvoker(File.OpenRead(DocumentFile.PathOf(uri)));

        public void TakePersistableUriPermission(Uri uri, ActivityFlags modeFlags)
        {
            // Any URI is recorded here with no check, whereas Android throws SecurityException
            // when no persistable grant is held for it.
            if (!PersistedUriPermissions.Any(granted => granted.ToString() == uri.ToString()))
            {
                PersistedUriPermissions.Add(uri);
            }
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Granted = 0,
        Denied = -1,
    }

    public enum LaunchMode
    {
        SingleInstance = 3,
    }

    public enum ScreenOrientation
    {
        Landscape = 0,
        Sensor = 4,
    }

    [Flags]
    public enum ConfigChanges
    {
        Keyboard = 16,
        KeyboardHidden = 32,
        Orientation = 128,
        ScreenSize = 1024,
    }

    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 1,
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
    }

    /// <summary>
    /// Packages are the assemblies of this process; a package's version is its assembly's.
    /// </summary>
    public class PackageManager : Java.Lang.Object
    {
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            // An unknown name throws InvalidOperationException here, whereas Android throws
            // PackageManager.NameNotFoundException.
            var assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == packageName)
                ?? throw new InvalidOperationException("Package not found: " + packageName);
            var version = assembly.GetName().Version;
            return new PackageInfo
            {
                VersionName = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? version.ToString(),
                VersionCode = version.Major,
            };
        }
    }
}
