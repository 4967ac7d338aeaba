/*
 * Lets the user pick game folders and indexes their files into two static maps that the activity
 * serves to the game. A scan runs on the thread pool. It clears CurrentFiles, sends a loading
 * notice through CoreBinding, walks a storage-access tree or a local directory recursively and
 * adds each file to both maps under its lower-cased path, then sends a loaded notice; IndexingDone
 * is false while it runs. Picked tree folders that contain a data child are recorded in games.cfg
 * under /sdcard. GetFile reads that file back into a numbered list, and RemoveLine edits it.
 */
using Android.App;
using Android.Content;
using Android.Provider;
using AndroidX.DocumentFile.Provider;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Uri = Android.Net.Uri;

namespace EnumChildAnchorIndices
{
    public class GamesList
    {
        /// <summary>
        /// Request code for the tree picker. Activity1 passes every activity result here, and only
        /// this code is acted on.
        /// </summary>
        private const int PickFolderRequestCode = 3;
        private const string fileName = "games.cfg";
        /// <summary>
        /// Set by the first AddLine call and never cleared, so only that first call in a process
        /// can write games.cfg.
        /// </summary>
        private static bool _lineAdded;

        /// <summary>
        /// Start of a tree URI on the primary volume. Removing it leaves the escaped folder path;
        /// for example, a URI ending in primary%3AGames gives Games.
        /// </summary>
        private const string TreeUriPrefix = "content://com.android.externalstorage.documents/tree/primary%3A";
        private const string InitialFolderUri = "content://com.android.externalstorage.documents/document/primary%3AAndroid%2Fdata";
        /// <summary>
        /// The characters ToPrintable keeps: space through tilde, the whole printable ASCII range.
        /// </summary>
        private const string PrintableChars = " !\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~";

        /// <summary>
        /// Both maps are keyed by lower-cased path. AllFiles accumulates across scans, while
        /// CurrentFiles is cleared for each new scan.
        /// </summary>
        public static ConcurrentDictionary<string, IndexedFile> AllFiles = new ConcurrentDictionary<string, IndexedFile>();
        public static ConcurrentDictionary<string, IndexedFile> CurrentFiles = new ConcurrentDictionary<string, IndexedFile>();

        /// <summary>
        /// False while a scan queued by OpenFolder or OnActivityResult runs and true when it ends.
        /// It is a plain bool read and written across threads.
        /// </summary>
        public static bool IndexingDone;

        /// <summary>
        /// Notice codes sent with the value 1 before and after a scan.
        /// </summary>
        private const int LoadingNotification = 6;
        private const int LoadedNotification = 7;

        /// <summary>
        /// Opens the system folder picker at the Android/data document with the SHOW_ADVANCED extra
        /// set. The choice comes back through OnActivityResult with PickFolderRequestCode.
        /// </summary>
        private static void PickFolder()
        {
            var intent = new Intent(Intent.ActionOpenDocumentTree);
            intent.PutExtra(Intent.ExtraTitle, "选择文件夹");
            var uri = Uri.Parse(InitialFolderUri);
            intent.PutExtra(DocumentsContract.ExtraInitialUri, uri);
            intent.PutExtra("android.content.extra.SHOW_ADVANCED", true);
            Activity1.InstanceField.StartActivityForResult(intent, PickFolderRequestCode);
        }


        /// <summary>
        /// After a successful pick, the tree is scanned on the thread pool. The folder is then
        /// recorded only if it holds a data child.
        /// </summary>
        public static void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (requestCode == PickFolderRequestCode)
            {
                if (resultCode == Result.Ok)
                {
                    if (data != null)
                    {
                        var uri = data.Data;
                        ThreadPool.QueueUserWorkItem(m =>
                        {
                            IndexingDone = false;
                            OpenTree(uri);
                            // Example: a tree URI ending in primary%3AGames gives folderName
                            // Games, so the probe is that tree URI followed by
                            // /document/primary%3AGames%2Fdata, which is Games/data inside the
                            // tree.
                            var folderName = uri.ToString().Replace(TreeUriPrefix, "");
                            var folder = Uri.Parse(uri + "/document/primary%3A" + folderName + "%2Fdata");
                            var dataFolder = DocumentFile.FromTreeUri(Activity1.InstanceField, folder);
                            if (dataFolder.Exists())
                            {
                                AddLine(uri + "");
                            }
                            IndexingDone = true;
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Appends a picked tree URI to games.cfg unless it is already listed, or creates the file
        /// with a [Games] header line, which GetFile skips. A CRLF is put in front when the
        /// existing text doesn't end in a newline, so the entry starts its own line.
        /// </summary>
        private static void AddLine(string line)
        {
            if (_lineAdded)
            {
                return;
            }
            _lineAdded = true;
            GetFile(out var dirPath, out var filePath, out var txt, out var games);

            if (dirPath != null)
            {
                var text = line + "\r\n";
                if (filePath != null)
                {
                    // The check uses GetFile's list, whose paths are trimmed and in which content
                    // URIs are kept without any existence test, so a URI that is already listed is
                    // not appended again.
                    if (!games.ContainsValue(line))
                    {
                        if (!txt.EndsWith('\n'))
                        {
                            text = "\r\n" + text;
                        }
                        File.AppendAllText(filePath, text);
                    }
                }
                else
                {
                    File.WriteAllText(dirPath + fileName, "[Games]\r\n" + text);
                }
            }
        }



        /// <summary>
        /// Rewrites games.cfg without any line that equals line exactly. The file is written only
        /// when a line matched, and the rewrite also drops blank lines and ends every line with
        /// CRLF.
        /// </summary>
        public static void RemoveLine(string line)
        {
            GetFile(out var dirPath, out var filePath, out var txt, out var games);
            if (txt != null)
            {
                bool removed = false;
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                foreach (string item in txt.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (item == line)
                    {
                        removed = true;
                        continue;
                    }
                    stringBuilder.Append(item + "\r\n");
                }
                if (removed)
                {
                    File.WriteAllText(filePath, stringBuilder.ToString());
                }
            }
        }

        /// <summary>
        /// Finds the app folder, trying /sdcard/!GameDreamFactory before the hidden
        /// .!GameDreamFactory, and makes sure its Games subfolder exists; when neither folder
        /// exists, it creates one under the first name. When games.cfg is present, text holds the
        /// file and games maps numbered display names to the listed paths. Otherwise filePath, text
        /// and games stay null.
        /// </summary>
        public static void GetFile(out string dirPath, out string filePath, out string text, out Dictionary<string, string> games)
        {
            dirPath = null;
            filePath = null;
            text = null;
            games = null;
            var folder = "/sdcard/!GameDreamFactory/";
            if (Directory.Exists(folder))
            {
                dirPath = folder;
            }
            else
            {
                folder = "/sdcard/.!GameDreamFactory/";
                if (Directory.Exists(folder))
                {
                    dirPath = folder;
                }
            }

            if (dirPath != null)
            {
                dirPath = dirPath + "Games/";
                Directory.CreateDirectory(dirPath);
                var configPath = dirPath + fileName;
                if (File.Exists(configPath))
                {
                    filePath = configPath;
                    text = File.ReadAllText(filePath);
                    games = new Dictionary<string, string>();
                    var fileList = text.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
                    var count = 0;
                    // Starts at 1 to skip the header line; empty lines were already removed by the
                    // split.
                    for (var i = 1; i < fileList.Length; i++)
                    {
                        var path = fileList[i].Trim();
                        if (!string.IsNullOrWhiteSpace(path))
                        {
                            // Lines that start with an ASCII or full-width semicolon are comments.
                            if (path[0] == ';' || path[0] == '；')
                            {
                                continue;
                            }
                            // An entry is kept if it is a content URI, a directory with a data
                            // subfolder, or an existing file; count numbers only the kept entries.
                            if (path.StartsWith("content:") ||
                                (Directory.Exists(path) && Directory.Exists(path + "/data")) ||
                                File.Exists(path))
                            {
                                count++;
                                // Example: a tree URI ending in primary%3AGames%2FFoo becomes
                                // Games%2FFoo, then Games/Foo, then Foo. The first kept entry
                                // therefore gets the key "1 Foo".
                                var name = Path.GetFileName(System.Uri.UnescapeDataString(path.Replace(TreeUriPrefix, "")));
                                games[count + " " + ToPrintable(name)] = path;
                            }
                        }
                    }
                }
            }
            else
            {
                dirPath = @"/sdcard/!GameDreamFactory/Games/";
                Directory.CreateDirectory(dirPath);
            }
        }

        /// <summary>
        /// Replaces each char outside PrintableChars with one *; for example, two Chinese
        /// characters followed by a become **a.
        /// </summary>
        public static string ToPrintable(string source)
        {
            var name = new StringBuilder();
            foreach (char c in source)
            {
                if (PrintableChars.Contains(c))
                {
                    name.Append(c);
                }
                else
                {
                    name.Append('*');
                }
            }
            return name.ToString();
        }

        /// <summary>
        /// True once any scan has added a file, since AllFiles is never cleared.
        /// </summary>
        public static bool HasFiles => AllFiles.Count != 0;

        /// <summary>
        /// Queues a scan. A blank path opens the folder picker, a content: path scans that tree,
        /// and anything else is walked as a local directory. Errors in a local walk go to the
        /// console, and the loaded notice is still sent.
        /// </summary>
        public static void OpenFolder(string path)
        {
            ThreadPool.QueueUserWorkItem(m =>
            {
                IndexingDone = false;
                if (string.IsNullOrWhiteSpace(path))
                {
                    OpenTree(null);
                }
                else
                {
                    if (path.StartsWith("content:"))
                    {
                        OpenTree(Uri.Parse(path));
                    }
                    else
                    {
                        CurrentFiles.Clear();
                        var folder = new IndexedFile();
                        folder.FullPath = path;
                        NotifyLoading();
                        try
                        {
                            AddDirectoryFiles(folder);
                        }
                        catch (Exception ea)
                        {
                            Console.WriteLine(ea);
                        }
                        NotifyLoaded();
                    }
                }
                IndexingDone = true;
            });
        }

        /// <summary>
        /// Takes a persistable read and write grant on the tree, then indexes it from a root named
        /// "/" plus the folder's name. Any failure, or a null URI, opens the picker again.
        /// </summary>
        private static void OpenTree(Uri uri)
        {
            if (uri != null)
            {
                try
                {
                    CurrentFiles.Clear();
                    var flags = ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission;
                    var contentResolver = Activity1.InstanceField.ContentResolver;
                    contentResolver?.TakePersistableUriPermission(uri, flags);

                    var folder = DocumentFile.FromTreeUri(Activity1.InstanceField, uri);
                    var root = new IndexedFile();
                    root.DocumentFile = folder;
                    root.FullPath = "/" + folder.Name;
                    NotifyLoading();
                    AddTreeFiles(root);

                    NotifyLoaded();
                }
                catch (Exception ea)
                {
                    Console.WriteLine(ea);
                    PickFolder();
                }
            }
            else
            {
                PickFolder();
            }
        }

        /// <summary>
        /// Goes to GameMain when it is set, else to a reflected Notify method on Core, and
        /// otherwise nowhere.
        /// </summary>
        private static void NotifyLoading()
        {
            if (CoreBinding.InstanceField.GameMain != null)
            {
                CoreBinding.InstanceField.GameMain.Notify(LoadingNotification, 1, null);
            }
            else if (CoreBinding.InstanceField.NotifyMethod != null)
            {
                CoreBinding.InstanceField.NotifyMethod.Invoke(CoreBinding.InstanceField.Core, new object[] { LoadingNotification, 1, null });
            }
        }

        private static void NotifyLoaded()
        {
            if (CoreBinding.InstanceField.GameMain != null)
            {
                CoreBinding.InstanceField.GameMain.Notify(LoadedNotification, 1, null);
            }
            else if (CoreBinding.InstanceField.NotifyMethod != null)
            {
                CoreBinding.InstanceField.NotifyMethod.Invoke(CoreBinding.InstanceField.Core, new object[] { LoadedNotification, 1, null });
            }
        }

        /// <summary>
        /// Recurses into subfolders and keys each file by its lower-cased FullPath; for example,
        /// root Games, folder Save and file A.DAT give /games/save/a.dat. Children that are neither
        /// folder nor file are skipped.
        /// </summary>
        private static void AddTreeFiles(IndexedFile folder)
        {
            foreach (var child in folder.DocumentFile.ListFiles())
            {
                var entry = new IndexedFile();
                entry.DocumentFile = child;
                entry.FullPath = folder.FullPath + "/" + child.Name;
                if (child.IsDirectory)
                {
                    AddTreeFiles(entry);
                }
                else if (child.IsFile)
                {
                    var strName = entry.FullPath.ToLower();
                    AllFiles[strName] = entry;
                    CurrentFiles[strName] = entry;
                }
            }
        }

        /// <summary>
        /// Walks subfolders first, then this folder's files, keyed by lower-cased absolute path. An
        /// unreadable folder throws out of the whole walk, and OpenFolder catches it.
        /// </summary>
        private static void AddDirectoryFiles(IndexedFile folder)
        {
            var directories = Directory.GetDirectories(folder.FullPath);
            foreach (var item in directories)
            {
                AddDirectoryFiles(new IndexedFile()
                {
                    FullPath = item,
                });
            }

            var files = Directory.GetFiles(folder.FullPath);
            foreach (var item in files)
            {

                var file = new IndexedFile();
                file.FullPath = item;
                var strName = item.ToLower();
                AllFiles[strName] = file;
                CurrentFiles[strName] = file;
            }
        }
    }

}
