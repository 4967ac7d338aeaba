/*
 * Checks how each launcher version finds, loads and drives the core game from the libs folder.
 * Each public test calls Spawn first, so its body runs only in a child process with the real
 * /sdcard moved aside, and then goes into a shared body with Versions.Enum or
 * Versions.ContentType. The bodies build files under /sdcard, Launch the activity and, while the
 * game runs on the other thread, poll with Until and read the core's recorded calls through
 * Versions. The Enum version must hand the core to CoreBinding's GameMain; the ContentType version
 * must leave LoadedCore's GameMain null.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content.PM;
using AndroidX.Core.Content;
using Microsoft.Xna.Framework;
using Xunit;
using static Isolated;
using Permission = Android.Content.PM.Permission;

public class LibsTests
{
    /// <summary>
    /// Relative to /sdcard, as Make and MakeCore take their paths.
    /// </summary>
    private const string Libs = "!GameDreamFactory/IXBETRA.Libs";
    private const string WriteExternalStorage = Android.Manifest.Permission.WriteExternalStorage;

    [Fact]
    public void EnumChildAnchorIndices_runs_the_core_of_the_libs_folder_through_GameBase()
    {
        // In the test process this returns true after the child has run the test, so the lines
        // below run only in the child.
        if (Spawn(this)) return;
        RunsTheCore(Versions.Enum);
        // Checked after Launch has returned, so the game has already been closed.
        Assert.Same(Versions.Enum.Core(), CoreBinding.InstanceField.GameMain);
    }

    [Fact]
    public void Content_Type_runs_the_core_of_the_libs_folder_through_reflection()
    {
        if (Spawn(this)) return;
        RunsTheCore(Versions.ContentType);
        Assert.Null(LoadedCore.InstanceField.GameMain);
        Assert.Equal("PlainCore", Versions.ContentType.Core().GetType().Name);
    }

    // The core is created with the launcher's objects, its library is loaded from its folder, and
    // it gets each frame, the activity's events and, at the end, UnloadContent.
    private static void RunsTheCore(Versions version)
    {
        MakeCore(Libs);
        // Without this folder the libs folder does not count, as SearchesOnlyForOneGrant shows.
        Make(Libs + "/FormXTextures/");
        Launch(version.Activity, game =>
        {
            Until(() => version.Core() != null && version.CoreCalls.Contains("Draw"), "the core's first frame");
            // The first recorded call is the constructor, named with the activity, e.g. "new
            // EnumChildAnchorIndices.Activity1".
            Assert.Equal("new " + version.Activity, version.CoreCalls[0]);
            Assert.Contains("Update", version.CoreCalls);
            // Single throws unless CoreParts is loaded exactly once; a real Location shows it came
            // from the file in the libs folder.
            var library = AppDomain.CurrentDomain.GetAssemblies().Single(a => a.GetName().Name == "CoreParts");
            Assert.Equal("/sdcard/" + Libs + "/CoreParts.dll", library.Location);

            version.ActivityOf().OnCreateOptionsMenu(null);
            version.ActivityOf().OnOptionsItemSelected(null);
            version.ActivityResult(5, Result.Ok, null);
            version.ActivityOf().OnRequestPermissionsResult(9, new[] { WriteExternalStorage }, new[] { Permission.Granted });
            // Only calls starting with "On" are compared, so frames drawn between the events don't
            // matter, but their order does.
            Assert.Equal(new[] { "OnCreateOptionsMenu", "OnOptionsItemSelected", "OnActivityResult 5 Ok", "OnRequestPermissionsResult 9" },
                version.CoreCalls.Where(call => call.StartsWith("On")));
        });
        // After the game is closed, the last call the core gets is UnloadContent.
        Assert.Equal("UnloadContent", version.CoreCalls.Last());
    }

    [Fact]
    public void EnumChildAnchorIndices_asks_for_storage_then_searches()
    {
        if (Spawn(this)) return;
        AsksForStorageThenSearches(Versions.Enum);
    }

    [Fact]
    public void Content_Type_asks_for_storage_then_searches()
    {
        if (Spawn(this)) return;
        AsksForStorageThenSearches(Versions.ContentType);
    }

    // Without /sdcard the game asks for the permission (the stand-in's user allows) and searches
    // once it is granted.
    private static void AsksForStorageThenSearches(Versions version)
    {
        // Spawn moved /sdcard aside and nothing here creates it.
        Assert.False(Directory.Exists(Sdcard));
        Launch(version.Activity, game =>
        {
            Until(() => Field<object>(game, version.List) != null, "the games list");
            Assert.Equal(Permission.Granted, ContextCompat.CheckSelfPermission(version.ActivityOf(), WriteExternalStorage));
            // "[Not Found]" in the status shows that the search ran once the permission was
            // granted.
            Assert.Contains("[Not Found]", Field<string>(game, version.Status));
        });
    }

    [Fact]
    public void EnumChildAnchorIndices_searches_only_for_one_granted_storage_permission()
    {
        if (Spawn(this)) return;
        SearchesOnlyForOneGrant(Versions.Enum);
    }

    [Fact]
    public void Content_Type_searches_only_for_one_granted_storage_permission()
    {
        if (Spawn(this)) return;
        SearchesOnlyForOneGrant(Versions.ContentType);
    }

    // A libs folder counts only with FormXTextures/; a folder without the core leaves an error in
    // log.txt; a permission result searches again only for request code 1 with one grant, and a
    // search once the core is loaded keeps that core.
    private static void SearchesOnlyForOneGrant(Versions version)
    {
        // The core is there but FormXTextures/ is not, so the first search reports the folder as
        // not found.
        MakeCore(Libs);
        Launch(version.Activity, game =>
        {
            Until(() => Field<string>(game, version.Status) != null, "the status text");
            Assert.Contains("/sdcard/" + Libs + "/    [Not Found]", Field<string>(game, version.Status));

            Make(Libs + "/FormXTextures/");
            // Now the folder counts but has no core, so the search below writes an error naming
            // the missing file.
            File.Delete(Path.Combine(Sdcard, Libs, "GameDreamFactoryAndroidCore.dll"));
            var search = version.ActivityOf();
            search.OnRequestPermissionsResult(1, new[] { WriteExternalStorage }, new[] { Permission.Granted });
            Assert.Contains("GameDreamFactoryAndroidCore.dll", File.ReadAllText("/sdcard/!GameDreamFactory/log.txt"));

            MakeCore(Libs);
            // A denial, two grants and request code 2 each leave the search undone, so the
            // restored core is still not loaded.
            search.OnRequestPermissionsResult(1, new[] { WriteExternalStorage }, new[] { Permission.Denied });
            search.OnRequestPermissionsResult(1, new[] { WriteExternalStorage, WriteExternalStorage }, new[] { Permission.Granted, Permission.Granted });
            search.OnRequestPermissionsResult(2, new[] { WriteExternalStorage }, new[] { Permission.Granted });
            Assert.Null(version.Core());
            search.OnRequestPermissionsResult(1, new[] { WriteExternalStorage }, new[] { Permission.Granted });
            var core = version.Core();
            Assert.NotNull(core);
            // A further search keeps the core already loaded, and the earlier log line is still in
            // log.txt.
            search.OnRequestPermissionsResult(1, new[] { WriteExternalStorage }, new[] { Permission.Granted });
            Assert.Same(core, version.Core());
            Assert.Contains("GameDreamFactoryAndroidCore.dll", File.ReadAllText("/sdcard/!GameDreamFactory/log.txt"));
        });
    }
}
