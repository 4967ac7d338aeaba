/*
 * Starts a MonoGame launcher that finds a storage folder or an in-memory file set holding a core
 * game assembly, loads that assembly and hands the game loop over to it. LoadContent uses a read
 * test on /sdcard to decide whether to request the storage permission or to call SearchLibsFolder.
 * SearchLibsFolder fixes libsPath, and LoadCoreAssembly then builds the core through a non-public
 * six-argument constructor and stores it and its reflected methods in LoadedCore. Until a core
 * exists, Update and Draw show a status text and a touch ListBox of folders; holding a row opens
 * that folder through GamesList or removes it.
 */
using Android;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using AndroidX.Core.App;
using AndroidX.Core.Content;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.Xna.Framework.Input.Touch;
using IXBETRA.Framework.MonoGame;
using GameDreamFactoryAndroidBase;

namespace Content_Type
{
    public class LauncherGame : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Passed first to the core constructor, and its runtime type is what LoadCoreAssembly uses
        /// to pick the core type.
        /// </summary>
        Microsoft.Xna.Framework.GraphicsDeviceManager graphics;
        Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch;

        /// <summary>
        /// Sent with the storage permission request so the Android result callback can be matched
        /// to this request.
        /// </summary>
        public static int StoragePermissionRequestCode = 1;

        /// <summary>
        /// Set by the constructor, so it refers to the most recently constructed launcher.
        /// </summary>
        public static LauncherGame InstanceField;

        const string SdCard = "sdcard";
        const string StorageRoot = "storage";
        const string EmulatedStorage = "storage/emulated/0";
        const string RootFolder = "!GameDreamFactory";

        /// <summary>
        /// Folder names are tried in list order, the plain name before the dot-prefixed one.
        /// </summary>
        List<string> rootFolderNames = new List<string>()
        {
            RootFolder,
            "." + RootFolder,
        };

        const string Separator = "/";
        /// <summary>
        /// Has a slash on both sides, so a found path ends in "/" and file names such as
        /// "GameDreamFactoryAndroidCore.dll" can be appended directly.
        /// </summary>
        const string IXBETRALibs = "/IXBETRA.Libs/";
        const string DownloadFolder = "Download";

        /// <summary>
        /// Set only after SearchLibsFolder finds a folder that has a FormXTextures subfolder and
        /// whose files can be listed; the disk branches of assembly loading read from it.
        /// </summary>
        string libsPath;

        /// <summary>
        /// Draw shows the launcher screen, including the folder list, only while this is non-null.
        /// SearchLibsFolder clears it first and sets it again on each failure.
        /// </summary>
        string statusText;
        Microsoft.Xna.Framework.Graphics.SpriteFont font;

        public LauncherGame()
        {
            InstanceField = this;
            graphics = new Microsoft.Xna.Framework.GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            graphics.IsFullScreen = true;
            graphics.SupportedOrientations =
                Microsoft.Xna.Framework.DisplayOrientation.LandscapeLeft |
                Microsoft.Xna.Framework.DisplayOrientation.LandscapeRight;
                //繪圖時強制橫向，不然會直向
        }

        System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            var assemblyName = new AssemblyName(args.Name);
            if (GamesList.HasFiles) 
            {
                foreach (var it in GamesList.AllFiles)
                {
                    var fullPath = it.Value.FullPath;
                    if (fullPath.EndsWith("/" + assemblyName.Name + ".dll",
                        StringComparison.OrdinalIgnoreCase) ||
                        fullPath.EndsWith("/" + assemblyName.Name + ".exe",
                        StringComparison.OrdinalIgnoreCase))
                    {
                        return System.Reflection.Assembly.Load(it.Value.Bytes);
                    }

                }
                return null;
            }
            var asmFileName = libsPath + assemblyName.Name + ".dll";
            if (!File.Exists(asmFileName)) 
            {
                asmFileName = libsPath + assemblyName.Name + ".exe";
            }
            return File.Exists(asmFileName) ? System.Reflection.Assembly.LoadFile(asmFileName) : null;
        }

        /// <summary>
        /// The font and Texture2DHelper are set up before the storage check, because the status
        /// screen and the list need them even when loading stops early.
        /// </summary>
        protected override void LoadContent()
        {
            try
            {
                spriteBatch = new SpriteBatch(GraphicsDevice);

                font = Content.Load<SpriteFont>("Font");

                Texture2DHelper.Init(GraphicsDevice, spriteBatch);
                // A failed read of /sdcard is treated as missing permission. The method then
                // returns without searching, and SearchLibsFolder is public so it can run once
                // access exists.
                if (!new Java.IO.File(Separator + SdCard).CanRead()) 
                {
                    showFolderList = false;//測試是否有權限
                    statusText = "[No WriteExternalStorage Permission]";
                    if (ContextCompat.CheckSelfPermission(Activity1.InstanceField, Manifest.Permission.WriteExternalStorage)
                        != Permission.Granted)
                    {
                        ActivityCompat.RequestPermissions(Activity1.InstanceField, new String[] { Manifest.Permission.WriteExternalStorage }, StoragePermissionRequestCode);
                    }
                    return;
                }
                SearchLibsFolder();
            }
            catch (Exception e)
            {
                // Errors are printed and also written to log.txt on the SD card through WriteLog.
                Console.WriteLine(e);
                WriteLog("log.txt", e);
            }
        }

        /// <summary>
        /// Static flag, set false when storage is unreadable and true when a search starts; Update
        /// builds and updates the folder list only while it is true.
        /// </summary>
        static bool showFolderList;
        /// <summary>
        /// First scans every volume under /storage for a subfolder with one of the root folder
        /// names. If none is found, it tries the fixed /sdcard, /storage/emulated/0 and Download
        /// locations. The chosen folder must contain FormXTextures and allow file listing before
        /// libsPath is set and the core is loaded.
        /// </summary>
        public void SearchLibsFolder()
        {
            try
            {
                showFolderList = true;
                statusText = null;
                string path = null;

                try
                {
                    var root = Separator + StorageRoot;
                    if (new Java.IO.File(root).CanRead()) 
                    {
                        var folders1 = Directory.GetDirectories(root);
                        foreach (var f1 in folders1)
                        {
                            // Each volume has its own try, so one unreadable volume prints its
                            // error and the scan moves on to the next.
                            try
                            {
                                var folders = Directory.GetDirectories(f1);
                                foreach (var f in folders)
                                {
                                    foreach (var name in rootFolderNames)
                                    {
                                        if (f.EndsWith("/" + name,
                                       StringComparison.Ordinal))
                                        {
                                            path = "/" + f1 + "/" + name + IXBETRALibs;
                                            break;
                                        }
                                    }
                                    if (path != null)
                                    {
                                        break;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                Console.WriteLine(e);
                            }
                        }

                    }
                }
                catch (Exception)
                {
                }

                // For each name, four candidates are tried in turn: /sdcard/name/IXBETRA.Libs/,
                // /storage/emulated/0/name/IXBETRA.Libs/, /sdcard/Download/name/name/IXBETRA.Libs/
                // and /sdcard/Download/name/IXBETRA.Libs/. The first that exists stops the loop;
                // if none exists, path keeps the last candidate and fails the next check.
                if (path == null)
                {
                    var downloadPath = Separator + SdCard + Separator + DownloadFolder + Separator;
                    foreach (var folderName in rootFolderNames)
                    {
                        path = Separator + SdCard + Separator + folderName + IXBETRALibs;
                        if (!Directory.Exists(path))
                        {
                            path = Separator + EmulatedStorage + Separator + folderName + IXBETRALibs;

                        }
                        if (!Directory.Exists(path))
                        {
                            path = downloadPath + folderName + Separator + folderName + IXBETRALibs;
                        }
                        if (!Directory.Exists(path))
                        {
                            path = downloadPath + folderName + IXBETRALibs;
                        }

                        if (Directory.Exists(path))
                        {
                            break;
                        }
                    }
                }

                // A folder counts as valid only if it has a FormXTextures subfolder; otherwise the
                // status lists three expected locations.
                if (!Directory.Exists(path + "FormXTextures/"))
                {
                    var s = "    [Not Found]";
                    statusText = "/storage/emulated/0/" + RootFolder + IXBETRALibs + s + System.Environment.NewLine
                        + "/sdcard" + Separator + RootFolder + IXBETRALibs + s + System.Environment.NewLine
                        + "/SD" + Separator + RootFolder + IXBETRALibs + s + System.Environment.NewLine;
                    // Appends a copy with the dot-prefixed folder name, so the status shows six
                    // lines: each location with both name variants.
                    statusText += statusText.Replace(RootFolder, "." + RootFolder);
                    return;
                }
                try
                {
                    // The listing is discarded. It only probes whether the folder can be read,
                    // since a denied read throws here.
                    Directory.GetFiles(path);
                }
                catch (Exception ex)
                {// Permit-Denied
                    statusText = ex.Message + "\r\n[No Permission]";
                    return;
                }

                libsPath = path;

                LoadCoreAssembly();

            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                WriteLog("log.txt", e);
            }
        }

        /// <summary>
        /// Loads the core only if no non-GAC assembly whose full name starts with
        /// "GameDreamFactoryAndroidCore," is already loaded. If one is, it keeps the existing
        /// Core's type and only refreshes the method lookups, so it can be called again without
        /// creating a second core.
        /// </summary>
        void LoadCoreAssembly()
        {
            try
            {
                var isLoad = false;
                foreach (var it in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (!it.GlobalAssemblyCache && it.FullName.StartsWith("GameDreamFactoryAndroidCore,",
                    StringComparison.Ordinal))
                    {
                        isLoad = true;
                        break;
                    }
                }

                // Null when no core has been stored yet; the load branch below replaces it with
                // the type it finds.
                System.Type classType = LoadedCore.InstanceField.Core?.GetType();
                if (!isLoad)
                {
                    // The resolver is registered before the core is loaded so that the core's own
                    // dependencies can be found through GamesList or libsPath.
                    AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
                    System.Reflection.Assembly dynamicAssembly = null;

                    if (GamesList.HasFiles)
                    {
                        foreach (var it in GamesList.AllFiles)
                        {
                            if (it.Value.FullPath.EndsWith("/GameDreamFactoryAndroidCore.dll",
                                StringComparison.OrdinalIgnoreCase))
                            {
                                dynamicAssembly = System.Reflection.Assembly.Load(it.Value.Bytes);
                                break;
                            }
                        }
                    }
                    else
                    {
                        dynamicAssembly = System.Reflection.Assembly.LoadFile(libsPath
                        + "GameDreamFactoryAndroidCore.dll");
                    }
                    // Reached when GamesList has no core file yet. LoadedCore stays unset, so
                    // Update calls this method again on later frames while indexed files exist.
                    if (dynamicAssembly == null)
                    {
                        return;
                    }

                    Type[] types = dynamicAssembly.GetTypes();
                    // The order must match the core constructor: graphics manager, sprite batch,
                    // device, content manager, this game, then the activity.
                    object[] parameters = new object[] {
                        graphics,
                        spriteBatch,
                        GraphicsDevice,
                        Content,
                        this,
                        Activity1.InstanceField
                    };

                    // A type qualifies when it has a non-public instance constructor with six
                    // parameters whose first parameter type equals the graphics manager's runtime
                    // type. The break leaves only the constructor loop, so when several types
                    // qualify the last one wins.
                    foreach (Type type in types)
                    {
                        foreach (var constructor in type.GetConstructors(BindingFlags.NonPublic
                            | BindingFlags.Instance))
                        {
                            var ps = constructor.GetParameters();
                            if (ps.Length == parameters.Length)
                            {
                                if (ps[0].ParameterType == graphics.GetType())
                                {
                                    classType = type;
                                    break;
                                }
                            }
                        }
                    }

                    // The binder picks the non-public constructor that matches the runtime types
                    // of the six arguments; the current culture is passed for argument conversion.
                    var instance = System.Activator.CreateInstance(classType, BindingFlags.NonPublic
                          | BindingFlags.Instance, null,
                          parameters,
                          CultureInfo.CurrentCulture);

                    LoadedCore.InstanceField.Core = instance;
                }

                // Each lookup is by public method name and gives null when the core type has no
                // method of that name.
                LoadedCore.InstanceField.UpdateMethod = classType.GetMethod("Update");
                LoadedCore.InstanceField.DrawMethod = classType.GetMethod("Draw");
                LoadedCore.InstanceField.UnloadContentMethod = classType.GetMethod("UnloadContent");
                LoadedCore.InstanceField.OnSensorChangedMethod = classType.GetMethod("OnSensorChanged");
                LoadedCore.InstanceField.OnLocationChangedMethod = classType.GetMethod("OnLocationChanged");

                LoadedCore.InstanceField.OnCreateOptionsMenuMethod = classType.GetMethod("OnCreateOptionsMenu");
                LoadedCore.InstanceField.OnOptionsItemSelectedMethod = classType.GetMethod("OnOptionsItemSelected");
                LoadedCore.InstanceField.NotifyMethod = classType.GetMethod("Notify");

                LoadedCore.InstanceField.OnActivityResultMethod = classType.GetMethod("OnActivityResult");
                LoadedCore.InstanceField.OnRequestPermissionsResultMethod = classType.GetMethod("OnRequestPermissionsResult");

                // Set only when the core derives from GameBase. Update, Draw and UnloadContent
                // then call it directly instead of invoking the reflected methods.
                LoadedCore.InstanceField.GameMain =
                  LoadedCore.InstanceField.Core as GameDreamFactoryAndroidBase.GameBase;


            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                WriteLog("log.txt", e);
            }
        }

        /// <summary>
        /// Writes to /sdcard/!GameDreamFactory/fileName in UTF-8, replacing any earlier content, so
        /// only the last logged error remains. A null object writes an empty file, and write errors
        /// are only printed.
        /// </summary>
        public static void WriteLog(string fileName, object str)
        {
            var path = Separator + SdCard + Separator + RootFolder + Separator + fileName;
            var c = str == null ? null : str.ToString();
            c ??= "";
            try
            {
                File.WriteAllText(path, c, Encoding.UTF8);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Unloading goes to the typed GameMain first and falls back to the reflected UnloadContent
        /// only when the core is not a GameBase.
        /// </summary>
        protected override void UnloadContent()
        {
            if (LoadedCore.InstanceField.GameMain != null)
            {
                LoadedCore.InstanceField.GameMain.UnloadContent();
                return;
            }
            if (LoadedCore.InstanceField.UnloadContentMethod != null)
            {

                // The empty argument array is created once and reused on later calls.
                if (emptyArgs == null)
                {
                    emptyArgs = new object[]
                    {

                    };
                }
                LoadedCore.InstanceField.UnloadContentMethod.Invoke(LoadedCore.InstanceField.Core, emptyArgs);
            }
        }
        object[] emptyArgs;

        ListBox folderList; 

        /// <summary>
        /// Priority per frame: the Back button exits; then the typed core, then the reflected
        /// Update; then a core load once GamesList has finished indexing a non-empty file set;
        /// otherwise the folder list.
        /// </summary>
        protected override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            if (GamePad.GetState(Microsoft.Xna.Framework.PlayerIndex.One).Buttons.Back == Microsoft.Xna.Framework.Input.ButtonState.Pressed)
                Exit();

            if (LoadedCore.InstanceField.GameMain != null)
            {
                LoadedCore.InstanceField.GameMain.Update(gameTime);
            }
            else if (LoadedCore.InstanceField.UpdateMethod != null)
            {

                // Shared with Draw. The one-element array is reused, and its slot is overwritten
                // with the current gameTime before every invoke.
                if (gameTimeArgs == null)
                {
                    gameTimeArgs = new object[1];
                }
                gameTimeArgs[0] = gameTime;
                LoadedCore.InstanceField.UpdateMethod.Invoke(LoadedCore.InstanceField.Core, gameTimeArgs);
            }
            else if (GamesList.AllFiles.Count != 0 && GamesList.IndexingDone)
            {
                LoadCoreAssembly();
            }
            else if (showFolderList)
            {
                // The list is built on the first frame it is needed. Row 0 is a header with a null
                // Value, and AddItems appends the stored entries after it.
                if (folderList == null)
                {
                    folderList = new ListBox();

                    folderList.font = font;
                    folderList.GraphicsDevice = GraphicsDevice;
                    folderList.spriteBatch = spriteBatch;

                    folderList.Items.Add(new ListBoxItem("Select !GameDreamFactory folder", null));
                    folderList.AddItems();
                }
                folderList.Update();
            }


            base.Update(gameTime);
        }
        object[] gameTimeArgs;

        /// <summary>
        /// Mirrors Update's priority. The launcher screen is drawn only when neither core path is
        /// available and statusText is non-null.
        /// </summary>
        protected override void Draw(Microsoft.Xna.Framework.GameTime gameTime)
        {
            if (LoadedCore.InstanceField.GameMain != null)
            {
                LoadedCore.InstanceField.GameMain.Draw(gameTime);
            }
            else if (LoadedCore.InstanceField.DrawMethod != null)
            {
                if (gameTimeArgs == null)
                {
                    gameTimeArgs = new object[1];
                }
                gameTimeArgs[0] = gameTime;
                LoadedCore.InstanceField.DrawMethod.Invoke(LoadedCore.InstanceField.Core, gameTimeArgs);
            }
            else if (statusText != null)
            {
                GraphicsDevice.Clear(Microsoft.Xna.Framework.Color.CornflowerBlue);
                spriteBatch.Begin();
                spriteBatch.DrawString(font, statusText, new Microsoft.Xna.Framework.Vector2(10, 10),
                                           Microsoft.Xna.Framework.Color.White, 0.0f, Microsoft.Xna.Framework.Vector2.Zero, 3, SpriteEffects.None, 0.0f);

                if (showFolderList)
                {
                    folderList.Draw();
                    // While GamesList holds files, the list is dimmed by a half-transparent black
                    // overlay. A ">" is drawn at an x equal to the file count, so it moves right
                    // as files are added.
                    if (GamesList.AllFiles.Count != 0)
                    {
                        Texture2DHelper.FillRectangle(0f, 0f, graphics.PreferredBackBufferWidth, graphics.PreferredBackBufferHeight, Color.Black * 0.5f);

                        spriteBatch.DrawString(font, ">", new Microsoft.Xna.Framework.Vector2(GamesList.AllFiles.Count, 0),
                               Microsoft.Xna.Framework.Color.White, 0.0f, Microsoft.Xna.Framework.Vector2.Zero, 3, SpriteEffects.None, 0.0f);
                    }
                }
                spriteBatch.End();
            }
            base.Draw(gameTime);
        }
    }

    /// <summary>
    /// A vertical touch list of fixed-size rows starting at Top. Row i starts at y = Top +
    /// (ItemHeight + ItemSpacing) * i; for example, row 2 spans 620 to 670. HoldFrames is a single
    /// counter shared by all rows.
    /// </summary>
    public class ListBox
    {
        public int TouchedIndex;
        public int HoldFrames;
        Vector2 lastTouch;
        bool IsClickDeleteButton;
        public int Top = 500;
        public int Left = 10;

        int ItemWidth = 1200;
        int ItemHeight = 50;
        int ItemSpacing = 10;

        public List<ListBoxItem> Items = new List<ListBoxItem>();

        int DeleteButtonWidth = 50;
        /// <summary>
        /// Uses only the first touch point. HoldFrames counts up to 5 while that point stays
        /// exactly where it was and resets to 0 when it moves. A touch in the rightmost 50 pixels
        /// of a row (x between 1160 and 1210 with these defaults) marks the delete button.
        /// </summary>
        public void Update()
        {
            // Cleared every frame, so releasing the touch leaves no row selected.
            TouchedIndex = -1;
            IsClickDeleteButton = false;
            var state = TouchPanel.GetState();
            if (state.Count != 0)
            {
                var p = state[0].Position;
                for (int i = 0; i < Items.Count; i++)
                {
                    int y = Top + (ItemHeight + ItemSpacing) * i;
                    if (Left < p.X &&
                        p.X < Left + ItemWidth &&
                        y < p.Y &&
                        p.Y < y + ItemHeight
                        )
                    {
                        TouchedIndex = i;
                        if (lastTouch == p)
                        {
                            if (HoldFrames < 5)
                            {
                                HoldFrames += 1;//旋轉鈕要 1，觸控要 5
                            }
                        }
                        else
                        {
                            HoldFrames = 0;
                            lastTouch = p;
                        }

                        if (Left + ItemWidth - DeleteButtonWidth < p.X)
                        {
                            IsClickDeleteButton = true;
                        }
                    }
                }
            }
        }

        public SpriteBatch spriteBatch;
        public SpriteFont font;
        public GraphicsDevice GraphicsDevice;
        /// <summary>
        /// A row held for 5 or more frames is drawn in blue, shifted by 5 pixels, and this method
        /// keeps raising HoldFrames past 5. The action fires on the one frame where the count
        /// reaches exactly 10, so a steady hold fires once.
        /// </summary>
        public void Draw()
        {
            for (int i = 0; i < Items.Count; i++)
            {
                var it = Items[i];
                int y = Top + (ItemHeight + ItemSpacing) * i;
                int x = Left;
                var color = SystemColors.Control;
                var colorLV = Color.LightGray;

                if (TouchedIndex == i)
                {
                    if (HoldFrames >= 5)
                    {
                        HoldFrames += 1;
                        color = Color.Blue;
                        y += 5;
                        x += 5;
                        if (IsClickDeleteButton)
                        {
                            colorLV = Color.Red;
                        }
                    }
                    else
                    {
                        color = Color.SkyBlue;
                    }

                    // Actions run only while GamesList has no files, so nothing new starts while
                    // files are being indexed.
                    if (HoldFrames == 10 && GamesList.AllFiles.Count == 0)
                    {
                        if (IsClickDeleteButton && TouchedIndex != 0)
                        {
                            // Removes the row's stored line, then rebuilds the rows from GamesList
                            // while keeping the header row at index 0.
                            GamesList.RemoveLine(it.Value.ToString());

                            var first = Items[0];
                            Items.Clear();
                            Items.Add(first);
                            AddItems();
                        }
                        else
                        {
                            // Also reached when the delete area of the header is held. The header
                            // passes its null Value to OpenFolder.
                            GamesList.OpenFolder(it.Value);
                        }
                    }
                }
                Texture2DHelper.FillRectangle(x, y, ItemWidth, ItemHeight, color);

                spriteBatch.DrawString(font, it.Key, new Microsoft.Xna.Framework.Vector2(x, y),
                                          Microsoft.Xna.Framework.Color.Black, 0.0f, Microsoft.Xna.Framework.Vector2.Zero, 3, SpriteEffects.None, 0.0f);

                // The header row has no delete button.
                if (i != 0)
                {
                    Texture2DHelper.FillRectangle(x + ItemWidth - DeleteButtonWidth, y, DeleteButtonWidth, ItemHeight, colorLV);
                    spriteBatch.DrawString(font, "X", new Vector2(x + ItemWidth - DeleteButtonWidth + 8, y),
                                             Color.Black, 0.0f, Vector2.Zero, 3, SpriteEffects.None, 0.0f);
                }

            }
        }

        /// <summary>
        /// Reads the fourth output of GamesList.GetFile and adds one row per entry, using the key
        /// as the text and the value as the action argument. A null dictionary adds no rows.
        /// </summary>
        public void AddItems()
        {
            GamesList.GetFile(out _, out _, out _, out Dictionary<string, string> games);
            if (games != null)
            {
                foreach (var it in games)
                {
                    Items.Add(new ListBoxItem(it.Key, it.Value));
                }
            }
        }

        /// <summary>
        /// Holds the light-gray default row color.
        /// </summary>
        public sealed class SystemColors
        {
            public static Color Control = new Color(240, 240, 240, 255);
        }

    }

    /// <summary>
    /// Key is the text drawn on the row; Value is what ListBox passes to GamesList.OpenFolder or
    /// GamesList.RemoveLine.
    /// </summary>
    public class ListBoxItem
    {
        public string Key;
        public string Value;
        public ListBoxItem(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }
}
