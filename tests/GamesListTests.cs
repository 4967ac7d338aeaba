using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using AndroidX.DocumentFile.Provider;
using Xunit;
using static Isolated;

public class GamesListTests
{
    private const string Config = "/sdcard/!GameDreamFactory/Games/games.cfg";

    private static void WriteConfig(string text)
    {
        Make("!GameDreamFactory/Games/");
        File.WriteAllText(Config, text);
    }

    private static string Tree(string folder) => DocumentFile.TreeUriOf(folder).ToString();

    // The game's thread fills the list while a test reads it: a read that meets a change is tried again.
    private static string[] Items(object game, Versions version)
    {
        while (true)
        {
            try
            {
                return Field<IList>(Field<object>(game, version.List), "Items").Cast<object>().Select(item => Field<string>(item, "Key")).ToArray();
            }
            catch (InvalidOperationException)
            {
            }
        }
    }

    private static bool CoreLoadedFromBytes(Versions version) => version.Core() != null && version.CoreCalls.Contains("Draw")
        && AppDomain.CurrentDomain.GetAssemblies().Single(a => a.GetName().Name == "CoreParts").Location == "";

    [Fact]
    public void EnumChildAnchorIndices_lists_the_games_and_opens_a_folder() { if (Spawn(this)) return; ListsAndOpens(Versions.Enum); }

    [Fact]
    public void Content_Type_lists_the_games_and_opens_a_folder() { if (Spawn(this)) return; ListsAndOpens(Versions.ContentType); }

    // Comments, the header and entries that don't exist are left out, names are shown in printable
    // ASCII; holding an item indexes its folder (a file indexes nothing), and the core is loaded
    // from the indexed bytes.
    private static void ListsAndOpens(Versions version)
    {
        MakeCore("Games/游戏1/data");
        Make("Games/file.bin");
        WriteConfig("[Games]\r\n; comment\r\n；comment\r\n/sdcard/Games/Missing\r\n/sdcard/Games/游戏1\r\n\r\n/sdcard/Games/file.bin\r\n" + Tree("Games/Tree"));
        Launch(version.Activity, game =>
        {
            Until(() => Field<object>(game, version.List) != null && Items(game, version).Length == 4, "the games list");
            Assert.Equal(new[] { "Select !GameDreamFactory folder", "1 **1", "2 file.bin", "3 Tree" }, Items(game, version));
            Versions.Hold(2, false, () => version.IndexDone(), "the walk of a file");
            Assert.Equal(0, version.Indexed());
            Versions.Hold(1, false, () => version.Indexed() != 0, "indexing");
            Until(() => CoreLoadedFromBytes(version), "the core from the game's folder");
        });
    }

    [Fact]
    public void EnumChildAnchorIndices_deletes_a_game() { if (Spawn(this)) return; Deletes(Versions.Enum); }

    [Fact]
    public void Content_Type_deletes_a_game() { if (Spawn(this)) return; Deletes(Versions.ContentType); }

    // Holding an item's "X" removes its line from games.cfg and rebuilds the list; a delete that
    // matches no line leaves the file as it was.
    private static void Deletes(Versions version)
    {
        Make("Games/A/data/", "Games/B/data/");
        var text = "[Games]\r\n/sdcard/Games/A\r\n\r\n/sdcard/Games/B";
        WriteConfig(text);
        version.Delete("/sdcard/Games/C");
        Assert.Equal(text, File.ReadAllText(Config));
        Launch(version.Activity, game =>
        {
            Until(() => Field<object>(game, version.List) != null && Items(game, version).Length == 3, "the games list");
            Versions.Hold(1, true, () => Items(game, version).Length == 2, "the list without A");
            Assert.Equal("[Games]\r\n/sdcard/Games/B\r\n", File.ReadAllText(Config));
            Assert.Equal("1 B", Items(game, version)[1]);
            Assert.Equal(0, version.Indexed());
        });
    }

    [Fact]
    public void EnumChildAnchorIndices_picks_a_folder() { if (Spawn(this, "Games/First\n")) return; PicksAFolder(Versions.Enum); }

    [Fact]
    public void Content_Type_picks_a_folder() { if (Spawn(this, "Games/First\n")) return; PicksAFolder(Versions.ContentType); }

    // A tree that can't be read opens the picker; the picked tree is indexed, kept readable and
    // added to games.cfg, its core loaded. Only the first pick of a process is added; a result
    // that isn't Ok does nothing; the core hears of each new index.
    private static void PicksAFolder(Versions version)
    {
        MakeCore("Games/First/data");
        Make("Games/Second/data/readme.txt");
        WriteConfig("[Games]\r\n" + Tree("Games/Gone") + "\r\n");
        Launch(version.Activity, game =>
        {
            Until(() => Field<object>(game, version.List) != null, "the games list");
            version.ActivityResult(3, Result.Canceled, new Intent(null) { Data = DocumentFile.TreeUriOf("Games/Second") });
            Versions.Hold(1, false, () => version.Indexed() != 0, "indexing");
            Until(() => CoreLoadedFromBytes(version), "the core from the picked folder");
            var firstLines = "[Games]\r\n" + Tree("Games/Gone") + "\r\n" + Tree("Games/First") + "\r\n";
            Until(() => File.ReadAllText(Config) == firstLines, "the picked folder in games.cfg");
            Assert.Contains(version.ActivityOf().ContentResolver.PersistedUriPermissions, uri => uri.ToString() == Tree("Games/First"));

            version.ActivityResult(3, Result.Ok, new Intent(null) { Data = DocumentFile.TreeUriOf("Games/Second") });
            Until(() => version.CoreCalls.Contains("Notify 7"), "the end of the second index");
            Assert.Equal(new[] { "Notify 6", "Notify 7" }, version.CoreCalls.Where(call => call.StartsWith("Notify")));
            Until(() => version.IndexDone(), "the second index");
            Assert.Equal(firstLines, File.ReadAllText(Config));
        });
    }

    [Fact]
    public void EnumChildAnchorIndices_serves_the_core_its_files() { if (Spawn(this)) return; ServesFiles(Versions.Enum); }

    [Fact]
    public void Content_Type_serves_the_core_its_files() { if (Spawn(this)) return; ServesFiles(Versions.ContentType); }

    // The core indexes a folder through GetAllFiles, lists it with a null path, also while the
    // index is being filled, and reads a file, once, through ReadAllBytes; a path that isn't
    // indexed reads as null. The core hears that loading starts and that it ends.
    private static void ServesFiles(Versions version)
    {
        MakeCore("!GameDreamFactory/IXBETRA.Libs");
        Make("!GameDreamFactory/IXBETRA.Libs/FormXTextures/", "Games/Files/Sub/Readme.TXT");
        Make(Enumerable.Range(0, 2000).Select(i => "Games/Files/Many/" + i).ToArray());
        Launch(version.Activity, game =>
        {
            // The core's first frame loads its library from the libs folder; once a game's folder is
            // indexed, libraries are looked for in that index.
            Until(() => version.Core() != null && version.CoreCalls.Contains("Draw"), "the core's first frame");
            var files = new Dictionary<string, byte[]>();
            version.ActivityOf().GetAllFiles("/sdcard/Games/Files", files);
            while (!version.IndexDone())
            {
                version.ActivityOf().GetAllFiles(null, files);
            }
            version.ActivityOf().GetAllFiles(null, files);
            var path = "/sdcard/games/files/sub/readme.txt";
            Assert.Equal(2001, files.Count);
            Assert.Null(files[path]);
            var bytes = version.ActivityOf().ReadAllBytes(path);
            Assert.Equal("Games/Files/Sub/Readme.TXT", Encoding.UTF8.GetString(bytes));
            Assert.Same(bytes, version.ActivityOf().ReadAllBytes(path));
            Assert.Null(version.ActivityOf().ReadAllBytes("/sdcard/games/files/sub/none.txt"));
            Assert.Equal(new[] { "Notify 6", "Notify 7" }, version.CoreCalls.Where(call => call.StartsWith("Notify")));
        });
    }
}
