/*
 * Finds a library folder on Android shared storage and loads a core assembly from it by
 * reflection, then hands each frame to that core. The folder comes from a file on disk or from
 * files that GamesList holds in memory. LoadContent checks storage access and calls
 * SearchLibsFolder, which sets libsPath and calls LoadCore. LoadCore stores the core instance and
 * its method handles in CoreBinding.InstanceField. Update, Draw and UnloadContent then call the
 * core, through GameMain when it is a GameBase and by reflection otherwise. Until a core exists,
 * the game draws a status message and a touch ListBox of saved folders.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using Android.Content.PM;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using IXBETRA.Framework.MonoGame;
using GameDreamFactoryAndroidBase;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;


namespace EnumChildAnchorIndices
{
    public class LauncherGame : Game
    {
        /// <summary>
        /// Static handle to the running game, set in the constructor, so code outside this class
        /// can reach it.
        /// </summary>
        public static LauncherGame InstanceField;
        /// <summary>
        /// Request code passed to ActivityCompat.RequestPermissions when LoadContent asks for
        /// storage access.
        /// </summary>
        public static int StoragePermissionRequestCode = 1;
        private const string SdCard = "sdcard";
        private const string Storage = "storage";
        private const string EmulatedStorage = "storage/emulated/0";
        private const string GameFolder = "!GameDreamFactory";
        /// <summary>
        /// Both the plain and the dot-prefixed folder name are tried, in this order, in every
        /// search below.
        /// </summary>
        private List<string> gameFolders = new List<string> {GameFolder, "." + GameFolder};
        private const string Separator = "/";
        /// <summary>
        /// Has a separator on both sides, so a path built with it ends in "/", and file names can
        /// be appended to libsPath directly.
        /// </summary>
        private const string IXBETRALibs = Separator+ "IXBETRA.Libs" + Separator;
        private const string Download = "Download";
        
        /// <summary>
        /// Folder that CurrentDomain_AssemblyResolve and LoadCore read assemblies from; set only
        /// after SearchLibsFolder has checked that it can be listed.
        /// </summary>
        private string libsPath;
        /// <summary>
        /// Non-null text makes Draw show the status screen instead of the core.
        /// </summary>
        private string statusMessage;
        
        private GraphicsDeviceManager graphics;
        private SpriteBatch spriteBatch;
        private SpriteFont font;
        /// <summary>
        /// Static, so it outlives this instance; Update builds the ListBox and Draw draws it only
        /// while this is true.
        /// </summary>
        private static bool storageReadable;
        /// <summary>
        /// Empty argument array, created once and reused for each reflective UnloadContent call.
        /// </summary>
        private object[] unloadArgs;
        /// <summary>
        /// One-element array shared by Update and Draw; slot 0 is overwritten with the current
        /// GameTime before each reflective call.
        /// </summary>
        private object[] gameTimeArgs;
        private ListBox listBox;

        public LauncherGame()
        {
            // Set first, so other code can reach this instance during and after construction.
            InstanceField = this;
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            graphics.IsFullScreen = true;
            //大きさはAndroid側の解像度にしている
            graphics.SupportedOrientations = DisplayOrientation.LandscapeLeft | DisplayOrientation.LandscapeRight;
        }
		
		/// <summary>
		/// Assembly resolver that LoadCore registers; it matches a requested assembly by simple
		/// name. If GamesList has in-memory files, the first one whose path ends in "/Name.dll" or
		/// "/Name.exe" (case-insensitive) is loaded from its bytes. Otherwise libsPath is tried,
		/// with ".dll" first and ".exe" only when the .dll is missing. Returning null leaves the
		/// lookup to the runtime.
		/// </summary>
		private System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args) 
		{
			var tName = new System.Reflection.AssemblyName(args.Name);
			if (GamesList.HasFiles)
            {
                foreach (var kvp in GamesList.AllFiles)
                {
                    var fullPath = kvp.Value.FullPath;
                    if (fullPath.EndsWith($"{Separator}{tName.Name}.dll", StringComparison.OrdinalIgnoreCase) ||
                        fullPath.EndsWith($"{Separator}{tName.Name}.exe", StringComparison.OrdinalIgnoreCase))
                    {
                        return System.Reflection.Assembly.Load(kvp.Value.Bytes);
                    }
                }
            } 
            else
            {
                string path = libsPath + tName.Name + ".dll";
                
                if (!File.Exists(path))
                {
                    path = libsPath + tName.Name + ".exe";
                }
                
                return File.Exists(path) ? System.Reflection.Assembly.LoadFile(path) : null;
            }
            return null;
        }

        // LoadContentメソッド
        protected override void LoadContent()
        {
            try
            {
                spriteBatch = new SpriteBatch(GraphicsDevice);

                font = Content.Load<SpriteFont>("Font");

                Texture2DHelper.Init(GraphicsDevice, spriteBatch);
                
                // If /sdcard can't be read, only the message and the permission request happen
                // here; no search for the libraries runs.
                var di = new Java.IO.File("/sdcard");
                if (!di.CanRead())
                {
                    storageReadable = false;
                    statusMessage = "[No WriteExternalStorage Permission]";
                    
                    // Asks for the permission only when it isn't already granted.
                    if (ContextCompat.CheckSelfPermission(Activity1.InstanceField, Android.Manifest.Permission.WriteExternalStorage) != Permission.Granted)
                    {
                        ActivityCompat.RequestPermissions(Activity1.InstanceField, new[]{Android.Manifest.Permission.WriteExternalStorage}, StoragePermissionRequestCode);
                    }
                }
                else
                {
                    SearchLibsFolder();
                }
            }
            catch (Exception ex)
            {
                // Load errors are written to the console and the log file and are not rethrown, so
                // the game keeps running and shows whatever state it has reached.
                Console.WriteLine(ex);
                
                WriteLog("log.txt", ex);
            }
        }
		
		/// <summary>
		/// Finds the library folder, checks it, and then loads the core. Marks storage as readable
		/// and clears the status text before it starts. A first pass walks two directory levels
		/// under /storage looking for a game folder. If that fails, fixed candidates under /sdcard,
		/// /storage/emulated/0 and /sdcard/Download are tried in turn. If the chosen folder has no
		/// "FormXTextures" subfolder, or can't be listed, a status message is set and the method
		/// returns with libsPath unchanged.
		/// </summary>
		public void SearchLibsFolder()
        {
            try
            {
                storageReadable = true;
                statusMessage = null;

                string path = null;
                try
                {
                    string storageRoot = $"{Separator}{Storage}";
                    var di = new Java.IO.File(storageRoot);
                    if (di.CanRead())
                    {
                        // Each child of /storage gets its own try block, so one unreadable volume
                        // doesn't stop the scan of the others.
                        foreach (var item in Directory.GetDirectories(storageRoot))
                        {
                            try
                            {
                                foreach (var item2 in Directory.GetDirectories(item))
                                {
                                    foreach (var item3 in gameFolders)
                                    {
                                        if (item2.EndsWith($"{Separator}{item3}", StringComparison.Ordinal))
                                        {
                                            path = $"{Separator}{item}{Separator}{item3}{IXBETRALibs}";
                                            // This break only leaves the name loop; the check
                                            // below also leaves the directory loop, but the outer
                                            // volume loop keeps running.
                                            break;
                                        }
                                    }
                                    if (path != null)
                                    {
                                        break;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine(ex);
                            }
                        }

                    }
                }
                catch (Exception)
                {
                }
                
                // For each folder name, candidates are tried in this order:
                // /sdcard/N/IXBETRA.Libs/, /storage/emulated/0/N/IXBETRA.Libs/,
                // /sdcard/Download/N/N/IXBETRA.Libs/, then /sdcard/Download/N/IXBETRA.Libs/. If
                // nothing exists for either name, path keeps the last candidate tried, and the
                // FormXTextures check below rejects it.
                if (path == null)
                {
                    string folder = $"{Separator}sdcard{Separator}{Download}{Separator}";
                    foreach (var item in gameFolders)
                    {
                        path = $"{Separator}{SdCard}{Separator}{item}{IXBETRALibs}";
                        if (!Directory.Exists(path))
                        {
                            path = $"{Separator}{EmulatedStorage}{Separator}{item}{IXBETRALibs}";
                        }
                        if (!Directory.Exists(path))
                        {
                            path = $"{folder}{item}{Separator}{item}{IXBETRALibs}";
                        }
                        if (!Directory.Exists(path))
                        {
                            path = $"{folder}{item}{IXBETRALibs}";
                        }
                        if (Directory.Exists(path))
                        {
                            break;
                        }
                    }
                }

                if (!Directory.Exists($"{path}FormXTextures{Separator}"))
                {
                    string errMsg = $"    [Not Found]";
                    statusMessage = $"{Separator}{EmulatedStorage}{Separator}{GameFolder}{IXBETRALibs}" + $"{errMsg}{Environment.NewLine}" + 
                                   $"{Separator}{SdCard}{Separator}{GameFolder}{IXBETRALibs}" + $"{errMsg}{Environment.NewLine}" + 
                                   $"{Separator}SD{Separator}{GameFolder}{IXBETRALibs}" + $"{errMsg}{Environment.NewLine}";
                    
                    // Appends a copy of the three lines with the dot-prefixed folder name, so the
                    // screen lists six locations that were not found.
                    statusMessage += statusMessage.Replace(GameFolder, "." + GameFolder);

                    return;
                }
                try
                {
                    // ファイルがあるかどうか
                    Directory.GetFiles(path);
                }
                catch (Exception ex)
                {
                    statusMessage = ex.Message + "\r\n" + "[No Permission]";
                    return;
                }

                libsPath = path;

                LoadCore();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                
                WriteLog("log.txt", ex);
            }
        }
		
		/// <summary>
		/// Loads the core assembly and binds to it. If a non-GAC assembly named
		/// "GameDreamFactoryAndroidCore" is already loaded, no new instance is made; targetType is
		/// taken from the existing CoreBinding Core. Otherwise the resolver is registered, the core
		/// DLL is loaded from GamesList bytes or from libsPath, and a type is picked and created.
		/// Either way, the named method handles are then read from targetType by reflection.
		/// </summary>
		private void LoadCore() 
		{
			 try
             {
                 bool existsAssemblyFlag = false;
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (!assembly.GlobalAssemblyCache && assembly.FullName.StartsWith("GameDreamFactoryAndroidCore,", StringComparison.Ordinal))
                    {
                        existsAssemblyFlag = true;
                        break;
                    }
                }

                Type targetType = CoreBinding.InstanceField.Core?.GetType();
				if (!existsAssemblyFlag) 
				{
					// Registered before the load, so dependencies of the core assembly resolve
					// through the same source.
					AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
					Assembly asm = null;
					if (GamesList.HasFiles)
                    {
                         foreach (var kvp in GamesList.AllFiles)
                         {
                             if (kvp.Value.FullPath.EndsWith($"{Separator}GameDreamFactoryAndroidCore.dll", StringComparison.OrdinalIgnoreCase))
                             {
                                 asm = System.Reflection.Assembly.Load(kvp.Value.Bytes);
                                 break;
                             }
                         }
                    }
                    else
                    {
                        asm = Assembly.LoadFile(libsPath + "GameDreamFactoryAndroidCore.dll");
                    }
                    
                    // No core DLL among the in-memory files leaves CoreBinding untouched, and
                    // Update keeps showing the launcher.
                    if (asm == null)
                    {
                        return;
                    }
					
					Type[] types = asm.GetTypes();
					// The chosen constructor must take these six values in this order.
					var args = new object[]{graphics, spriteBatch, GraphicsDevice, Content, this, Activity1.InstanceField};
					foreach (var type in types)
					{
						foreach(var constructor in type.GetConstructors(BindingFlags.Instance | BindingFlags.Public))
						{
							var parameters = constructor.GetParameters();
							// A type matches when it has a public constructor with six parameters
							// whose first is GraphicsDeviceManager. The break only leaves the
							// constructor loop, so if several types match, the last one found is
							// used.
							if (parameters.Length == args.Length && parameters[0].ParameterType == graphics.GetType()) 
							{
								targetType = type;
								break;
							}
						}
					}

					CoreBinding.InstanceField.Core = Activator.CreateInstance(targetType, BindingFlags.Instance | BindingFlags.Public, null, args, CultureInfo.CurrentCulture);
				}
			 	// A name the type doesn't define gives a null handle; callers check for null or
			 	// use ?. before invoking.
			 	CoreBinding.InstanceField.UpdateMethod = targetType.GetMethod("Update");
				CoreBinding.InstanceField.DrawMethod = targetType.GetMethod("Draw");
				CoreBinding.InstanceField.UnloadContentMethod = targetType.GetMethod("UnloadContent");
				CoreBinding.InstanceField.OnSensorChangedMethod = targetType.GetMethod("OnSensorChanged");
				CoreBinding.InstanceField.OnLocationChangedMethod = targetType.GetMethod("OnLocationChanged");
				CoreBinding.InstanceField.OnCreateOptionsMenuMethod = targetType.GetMethod("OnCreateOptionsMenu");
				CoreBinding.InstanceField.OnOptionsItemSelectedMethod = targetType.GetMethod("OnOptionsItemSelected");
				CoreBinding.InstanceField.NotifyMethod = targetType.GetMethod("Notify");
				CoreBinding.InstanceField.OnActivityResultMethod = targetType.GetMethod("OnActivityResult");
				CoreBinding.InstanceField.OnRequestPermissionsResultMethod = targetType.GetMethod("OnRequestPermissionsResult");
				// Non-null only when the core derives from GameBase; Update, Draw and
				// UnloadContent then call it directly instead of through reflection.
				CoreBinding.InstanceField.GameMain = CoreBinding.InstanceField.Core as GameBase;
			}catch(Exception ex) {
				Console.WriteLine(ex);
				WriteLog("log.txt", ex);
			}
		}
		
		/// <summary>
		/// Writes str as UTF-8 to /sdcard/!GameDreamFactory/fileName. WriteAllText replaces the
		/// file, so only the latest logged exception is kept. Write errors go to the console only.
		/// </summary>
		public static void WriteLog(string fileName, object str)
        {
            string logPath = $"{Separator}{SdCard}{Separator}{GameFolder}{Separator}{fileName}";
            try
            {
                File.WriteAllText(logPath, $"{str}", Encoding.UTF8);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        protected override void UnloadContent()
        {
            if (CoreBinding.InstanceField.GameMain != null)
            {
                CoreBinding.InstanceField.GameMain.UnloadContent();
            } 
            else
            {
                // The fallback stays silent when no UnloadContent method was bound.
                CoreBinding.InstanceField.UnloadContentMethod?.Invoke(CoreBinding.InstanceField.Core, unloadArgs = unloadArgs ?? new object[]{});
            }
        }

        /// <summary>
        /// Decides what each frame does, in priority order. First comes the GameBase core, then the
        /// reflected Update. If GamesList has finished indexing a non-empty set of files, LoadCore
        /// runs again. Last, while storage is readable, the folder ListBox is created once and
        /// polled.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                Exit();

            if (CoreBinding.InstanceField.GameMain != null)
            {
                CoreBinding.InstanceField.GameMain.Update(gameTime);
            } 
            else if (CoreBinding.InstanceField.UpdateMethod != null)
            {
                // インスタンスのUpdateメソッド呼び出し
                gameTimeArgs = gameTimeArgs ?? new object[1];
                gameTimeArgs[0] = gameTime;
                CoreBinding.InstanceField.UpdateMethod.Invoke(CoreBinding.InstanceField.Core, gameTimeArgs);
            } 
            else if (GamesList.AllFiles.Count != 0 && GamesList.IndexingDone)
            {
                // Repeats every frame until the core binds, because nothing else changes while
                // GameMain and UpdateMethod stay null.
                LoadCore();
            } 
            else if (storageReadable)
            {
                if (listBox == null)
                {
                    listBox = new ListBox();
                    listBox.font = font;
                    listBox.GraphicsDevice = GraphicsDevice;
                    listBox.spriteBatch = spriteBatch;
                    // Row 0 is a fixed header with a null value; saved folders from GamesList
                    // follow it.
                    listBox.Items.Add(new ListBoxItem("Select " + GameFolder +" folder", null));
                    listBox.AddItems();
                }
                listBox.Update();
            }
            base.Update(gameTime);
        }

        // Drawメソッド
        protected override void Draw(GameTime gameTime)
        {	
            // Same order as Update: direct core, then reflection, then the status screen. Nothing
            // launcher-specific is drawn while statusMessage is null.
            if (CoreBinding.InstanceField.GameMain != null)
            {
                CoreBinding.InstanceField.GameMain.Draw(gameTime);
            }
            else if (CoreBinding.InstanceField.DrawMethod != null)
            {
                // インスタンスのDrawメソッド呼び出し
                gameTimeArgs = gameTimeArgs ?? new object[1];
                gameTimeArgs[0] = gameTime;
                CoreBinding.InstanceField.DrawMethod.Invoke(CoreBinding.InstanceField.Core, gameTimeArgs);
            } 
            else if (statusMessage != null)
            {
                GraphicsDevice.Clear(Color.CornflowerBlue);

                spriteBatch.Begin();
                spriteBatch.DrawString(font, statusMessage, new Vector2(10, 10), Color.White, 0, Vector2.Zero, 3, SpriteEffects.None, 0);
                
                // listBox is non-null here because Update, which runs before Draw, builds it
                // whenever storageReadable is true.
                if (storageReadable)
                {
                    listBox.Draw();
                    if (GamesList.AllFiles.Count != 0)
                    {
                        // Covers the whole back buffer with 50% black while GamesList holds files.
                        // Then ">" is drawn with its x position equal to the file count.
                        Texture2DHelper.FillRectangle(0,0, graphics.PreferredBackBufferWidth, graphics.PreferredBackBufferHeight, Color.Black * 0.5f);
                        spriteBatch.DrawString(font, ">", new Vector2(GamesList.AllFiles.Count, 0), Color.White, 0, Vector2.Zero, 3, SpriteEffects.None, 0);
                    }
                }
                
                spriteBatch.End();
            }

            base.Draw(gameTime);
        }
    }

    /// <summary>
    /// Vertical list of touch rows drawn at scale 3. Update records which row the first touch is on
    /// and how long it has stayed still. Draw shows the highlight and, once a hold is long enough,
    /// opens or deletes that row's folder.
    /// </summary>
    public class ListBox
    {
        /// <summary>
        /// -1 when no row is touched; reset at the start of each Update.
        /// </summary>
        public int TouchedIndex;
        /// <summary>
        /// Counts hold time. Update raises it up to 5 while the touch stays still, and Draw raises
        /// it further each frame. The action fires when it reaches exactly 10.
        /// </summary>
        public int HoldFrames;
        /// <summary>
        /// Rows start 500 pixels down and are stacked every 60 pixels (50 high plus a 10 margin).
        /// </summary>
        public int Top = 500;
        public int Left = 10;
        private int ItemWidth = 1200;
        private int ItemHeight = 50;
        private int ItemMargin = 10;
        public List<ListBoxItem> Items = new List<ListBoxItem>();

        /// <summary>
        /// The rightmost 50 pixels of each row act as its delete button.
        /// </summary>
        private int DeleteButtonWidth = 50;
        private Vector2 OldPosition;
        private bool IsClickDeleteButton = false;

        public GraphicsDevice GraphicsDevice;
        public SpriteBatch spriteBatch;
        public SpriteFont font;

        public sealed class SystemColors
        {
            public static Color Control = new Color(240, 240, 240, 255);
        }

        public void Update()
        {
            // Only the first touch point is checked; with no touch both flags stay cleared, and
            // the rows draw unhighlighted.
            TouchedIndex = -1;
            IsClickDeleteButton = false;
            TouchCollection s = TouchPanel.GetState();
            if (s.Count != 0)
            {
                Vector2 pos = s[0].Position;
                for (int i = 0; i < Items.Count; i++)
                {
                    int a = Top + (ItemHeight + ItemMargin) * i;
                    // Bounds are strict. For row 2, a = 500 + 60*2 = 620, so y must be between 620
                    // and 670 and x between 10 and 1210.
                    if (Left < pos.X && pos.X < (Left + ItemWidth) && a < pos.Y && pos.Y < (a + ItemHeight))
                    {
                        TouchedIndex = i;
                        // A new touch position restarts the count at 0, so it takes five still
                        // frames to reach the held state.
                        if (OldPosition == pos)
                        {
                            if (HoldFrames < 5)
                            {
                                HoldFrames++;
                            }
                        }
                        else
                        {
                            HoldFrames = 0;
                            OldPosition = pos;
                        }
                        // With the defaults, x > 10 + 1200 − 50 = 1160 counts as the delete
                        // button.
                        if ((Left + ItemWidth - DeleteButtonWidth) < pos.X)
                        {
                            IsClickDeleteButton = true;
                        }
                        
                    }
                }
            }
        }

        public void Draw()
        {
            for (int i = 0; i < Items.Count; i++)
            {
                var item = Items[i];
                int top = Top + ((ItemHeight + ItemMargin) * i);
                int left = Left;

                Color c = SystemColors.Control;
                Color c2 = Color.LightGray;
                if (TouchedIndex == i)
                {
                    if (HoldFrames >= 5)
                    {
                        // Draw also advances the hold. From 5, frames go 6, 7, 8, 9, 10, so the
                        // action below runs once, on the fifth held frame after that; 11 and later
                        // never match.
                        HoldFrames++;
                        c = Color.Blue;
                        top += 5;
                        left += 5;

                        if (IsClickDeleteButton)
                        {
                            c2 = Color.Red;
                        }


                    }
                    else
                    {
                        c = Color.SkyBlue;
                    }

                    // Acts only when GamesList holds no files, so nothing happens while files are
                    // loaded.
                    if ((HoldFrames == 10 && GamesList.AllFiles.Count == 0))
                    {
                        if (IsClickDeleteButton && TouchedIndex != 0)
                        {
                            // Deleting rebuilds the list. The header row is kept, and the rest are
                            // reloaded from GamesList, which picks up the removal.
                            GamesList.RemoveLine(item.Value.ToString());
                            var o = Items[0];
                            Items.Clear();
                            Items.Add(o);
                            AddItems();
                        }
                        else
                        {
                            // Holding anywhere else on a row, or any part of row 0, passes that
                            // row's value to GamesList.OpenFolder.
                            GamesList.OpenFolder(item.Value);
                        }
                    }

                }


                Texture2DHelper.FillRectangle(left, top, ItemWidth, ItemHeight, c);
                spriteBatch.DrawString(font, item.Key, new Vector2(left, top), Color.Black, 0, Vector2.Zero, 3, SpriteEffects.None, 0);
                // Row 0 is drawn without a delete button, to match the TouchedIndex != 0 check
                // above.
                if (i != 0)
                {
                    Texture2DHelper.FillRectangle(left + ItemWidth - DeleteButtonWidth, top, DeleteButtonWidth, ItemHeight, c2);
                    spriteBatch.DrawString(font, "X", new Vector2(left + ItemWidth - DeleteButtonWidth + 8, top), Color.Black, 0, Vector2.Zero, 3, SpriteEffects.None, 0);
                }
            }
        }


        /// <summary>
        /// Appends one row per entry of the dictionary from GamesList.GetFile, with its key as the
        /// label and its value as the folder. A null dictionary adds nothing; existing rows are
        /// kept.
        /// </summary>
        public void AddItems()
        {
            GamesList.GetFile(out string _, out string _, out string _, out Dictionary<string, string> dic);
            if (dic != null)
            {
                foreach (var item in dic)
                {
                    Items.Add(new ListBoxItem(item.Key, item.Value));
                }
            }
        }
    }

    /// <summary>
    /// Row data: Key is the drawn label, and Value is the string passed to GamesList when the row
    /// is opened or deleted.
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
