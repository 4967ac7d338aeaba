// Stand-in for the AndroidX Core and DocumentFile bindings, with the system's permission dialog
// (its user allows) and the external storage documents provider (the folders under /sdcard).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Uri = Android.Net.Uri;

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        internal static readonly HashSet<string> Granted = new HashSet<string>();

        public static Permission CheckSelfPermission(Context context, string permission) =>
            Granted.Contains(permission) ? Permission.Granted : Permission.Denied;
    }
}

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            // Every permission is granted at once and OnRequestPermissionsResult runs before this
            // call returns, whereas Android asks the user in a dialog and reports the answers
            // later.
            foreach (var permission in permissions)
            {
                AndroidX.Core.Content.ContextCompat.Granted.Add(permission);
            }
            activity.OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => Permission.Granted).ToArray());
        }
    }
}

namespace AndroidX.DocumentFile.Provider
{
    /// <summary>
    /// A document of the external storage provider: content://…/tree/primary%3A&lt;path&gt;, with an
    /// optional /document/primary%3A&lt;path&gt; after it, names the file /sdcard/&lt;path&gt;.
    /// </summary>
    public class DocumentFile
    {
        public const string StorageRoot = "/sdcard";
        private const string Authority = "content://com.android.externalstorage.documents";
        private const string RootId = "primary:";

        private readonly string tree;
        private readonly string path;

        private DocumentFile(string tree, string path)
        {
            this.tree = tree;
            this.path = path;
        }

        public static Uri TreeUriOf(string folder) => Uri.Parse(Authority + "/tree/" + System.Uri.EscapeDataString(RootId + folder));

        public static string PathOf(Uri uri)
        {
            var text = uri.ToString();
            if (!text.StartsWith(Authority + "/tree/", StringComparison.Ordinal))
            {
                throw new ArgumentException("Not a document of external storage: " + text);
            }
            var document = text.IndexOf("/document/", StringComparison.Ordinal);
            var id = System.Uri.UnescapeDataString(document < 0 ? text.Substring(Authority.Length + 6) : text.Substring(document + 10));
            if (!id.StartsWith(RootId, StringComparison.Ordinal))
            {
                throw new ArgumentException("Unknown storage: " + id);
            }
            return (StorageRoot + "/" + id.Substring(RootId.Length)).TrimEnd('/');
        }

        public static DocumentFile FromTreeUri(Context context, Uri treeUri)
        {
            var text = treeUri.ToString();
            var document = text.IndexOf("/document/", StringComparison.Ordinal);
            return new DocumentFile(document < 0 ? text : text.Substring(0, document), PathOf(treeUri));
        }

        public string Name => Path.GetFileName(path);

        public bool IsDirectory => Directory.Exists(path);

        public bool IsFile => File.Exists(path);

        public bool Exists() => IsDirectory || IsFile;

        public Uri Uri => Uri.Parse(tree + "/document/" + System.Uri.EscapeDataString(RootId + path.Substring(StorageRoot.Length).TrimStart('/')));

        public DocumentFile[] ListFiles() =>
            Directory.GetFileSystemEntries(path).OrderBy(p => p, StringComparer.Ordinal).Select(p => new DocumentFile(tree, p)).ToArray();
    }
}
