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
    private const string Libs = "!GameDreamFactory/IXBETRA.Libs";
    private const string WriteExternalStorage = Android.Manifest.Permission.WriteExternalStorage;

    private static object EnumCore() => GetLocales.InstanceField.FormBase_MouseDown;
    private static object ContentTypeCore() => ContentCompressedLz4.InstanceField.ContentManagerHelper;
    private static Activity EnumActivity() => EnumChildAnchorIndices.Activity1.InstanceField;
    private static Activity ContentTypeActivity() => Content_Type.Activity1.InstanceField;

    [Fact]
    public void EnumChildAnchorIndices_runs_the_core_of_the_libs_folder_through_GameBase()
    {
        if (Spawn(this)) return;
        RunsTheCore("EnumChildAnchorIndices.Activity1", EnumCore, EnumActivity);
        Assert.Same(EnumCore(), GetLocales.InstanceField.GameMain);
    }

    [Fact]
    public void Content_Type_runs_the_core_of_the_libs_folder_through_reflection()
    {
        if (Spawn(this)) return;
        RunsTheCore("Content_Type.Activity1", ContentTypeCore, ContentTypeActivity);
        Assert.Null(ContentCompressedLz4.InstanceField.GameMain);
        Assert.Equal("PlainCore", ContentTypeCore().GetType().Name);
    }

    // The core is created with the launcher's objects, its library is loaded from its folder, and
    // it gets each frame, the activity's events and, at the end, UnloadContent.
    private static void RunsTheCore(string activity, Func<object> core, Func<Activity> activityOf)
    {
        MakeCore(Libs);
        Make(Libs + "/FormXTextures/");
        Launch(activity, game =>
        {
            Until(() => core() != null && CallsOf(core()).Contains("Draw"), "the core's first frame");
            Assert.Equal("new " + activity, CallsOf(core())[0]);
            Assert.Contains("Update", CallsOf(core()));
            var library = AppDomain.CurrentDomain.GetAssemblies().Single(a => a.GetName().Name == "CoreParts");
            Assert.Equal("/sdcard/" + Libs + "/CoreParts.dll", library.Location);

            var activityObject = activityOf();
            activityObject.OnCreateOptionsMenu(null);
            activityObject.OnOptionsItemSelected(null);
            activityObject.GetType().GetMethod("OnActivityResult", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(activityObject, new object[] { 5, Result.Ok, null });
            activityObject.OnRequestPermissionsResult(9, new[] { WriteExternalStorage }, new[] { Permission.Granted });
            Assert.Equal(new[] { "OnCreateOptionsMenu", "OnOptionsItemSelected", "OnActivityResult 5 Ok", "OnRequestPermissionsResult 9" },
                CallsOf(core()).Where(call => call.StartsWith("On")));
        });
        Assert.Equal("UnloadContent", CallsOf(core()).Last());
    }

    [Fact]
    public void EnumChildAnchorIndices_asks_for_storage_then_searches()
    {
        if (Spawn(this)) return;
        AsksForStorageThenSearches("EnumChildAnchorIndices.Activity1", "statusMessage", "listBox", EnumActivity);
    }

    [Fact]
    public void Content_Type_asks_for_storage_then_searches()
    {
        if (Spawn(this)) return;
        AsksForStorageThenSearches("Content_Type.Activity1", "statusText", "folderList", ContentTypeActivity);
    }

    // Without /sdcard the game asks for the permission (the stand-in's user allows) and searches
    // once it is granted.
    private static void AsksForStorageThenSearches(string activity, string status, string list, Func<Activity> activityOf)
    {
        Assert.False(Directory.Exists(Sdcard));
        Launch(activity, game =>
        {
            Until(() => Field<object>(game, list) != null, "the games list");
            Assert.Equal(Permission.Granted, ContextCompat.CheckSelfPermission(activityOf(), WriteExternalStorage));
            Assert.Contains("[Not Found]", Field<string>(game, status));
        });
    }

    [Fact]
    public void EnumChildAnchorIndices_searches_only_for_one_granted_storage_permission()
    {
        if (Spawn(this)) return;
        SearchesOnlyForOneGrant("EnumChildAnchorIndices.Activity1", "statusMessage", EnumCore, EnumActivity);
    }

    [Fact]
    public void Content_Type_searches_only_for_one_granted_storage_permission()
    {
        if (Spawn(this)) return;
        SearchesOnlyForOneGrant("Content_Type.Activity1", "statusText", ContentTypeCore, ContentTypeActivity);
    }

    // A libs folder counts only with FormXTextures/; a folder without the core leaves an error in
    // log.txt; a permission result searches again only for request code 1 with one grant.
    private static void SearchesOnlyForOneGrant(string activity, string status, Func<object> core, Func<Activity> activityOf)
    {
        MakeCore(Libs);
        Launch(activity, game =>
        {
            Until(() => Field<string>(game, status) != null, "the status text");
            Assert.Contains("/sdcard/" + Libs + "/    [Not Found]", Field<string>(game, status));

            Make(Libs + "/FormXTextures/");
            File.Delete(Path.Combine(Sdcard, Libs, "GameDreamFactoryAndroidCore.dll"));
            var search = activityOf();
            search.OnRequestPermissionsResult(1, new[] { WriteExternalStorage }, new[] { Permission.Granted });
            Assert.Contains("GameDreamFactoryAndroidCore.dll", File.ReadAllText("/sdcard/!GameDreamFactory/log.txt"));

            MakeCore(Libs);
            search.OnRequestPermissionsResult(1, new[] { WriteExternalStorage }, new[] { Permission.Denied });
            search.OnRequestPermissionsResult(1, new[] { WriteExternalStorage, WriteExternalStorage }, new[] { Permission.Granted, Permission.Granted });
            search.OnRequestPermissionsResult(2, new[] { WriteExternalStorage }, new[] { Permission.Granted });
            Assert.Null(core());
            search.OnRequestPermissionsResult(1, new[] { WriteExternalStorage }, new[] { Permission.Granted });
            Assert.NotNull(core());
        });
    }
}
