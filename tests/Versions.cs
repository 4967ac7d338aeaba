/*
 * Bundles, for each launcher version, its activity name, the names of its status and list fields
 * and delegates into that version's statics, so one test body drives either version. Hold moves
 * the real mouse with xdotool.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Android.App;
using GameDreamFactoryAndroidBase;
using static Isolated;

/// <summary>What the tests reach in each version of the launcher.</summary>
public record Versions(string Activity, string Status, string List, Func<object> Core, Func<ActivityBase> ActivityOf,
    Func<int> Indexed, Func<bool> IndexDone, Action<string> Delete)
{
    public static readonly Versions Enum = new Versions("EnumChildAnchorIndices.Activity1", "statusMessage", "listBox",
        () => CoreBinding.InstanceField.Core, () => (ActivityBase)EnumChildAnchorIndices.Activity1.InstanceField,
        () => EnumChildAnchorIndices.GamesList.AllFiles.Count, () => EnumChildAnchorIndices.GamesList.IndexingDone, EnumChildAnchorIndices.GamesList.RemoveLine);

    public static readonly Versions ContentType = new Versions("Content_Type.Activity1", "statusText", "folderList",
        () => LoadedCore.InstanceField.Core, () => (ActivityBase)Content_Type.Activity1.InstanceField,
        () => Content_Type.GamesList.AllFiles.Count, () => Content_Type.GamesList.IndexingDone, Content_Type.GamesList.RemoveLine);

    /// <summary>
    /// A fresh copy on each read, so it can be enumerated while the game's thread adds calls; calls
    /// made later show only in a later read.
    /// </summary>
    public List<string> CoreCalls => CallsOf(Core());

    /// <summary>
    /// OnActivityResult is not public, so it is invoked through reflection on the current activity
    /// instance.
    /// </summary>
    public void ActivityResult(int requestCode, Result resultCode, Android.Content.Intent data) =>
        ActivityOf().GetType().GetMethod("OnActivityResult", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .Invoke(ActivityOf(), new object[] { requestCode, resultCode, data });

    /// <summary>
    /// A finger (the mouse, through xdotool) held still on list item i, or on its "X", until the
    /// condition holds.
    /// </summary>
    public static void Hold(int item, bool onDelete, Func<bool> until, string what)
    {
        // Item 2 held on its "X" goes to x 1185, y 525 + 60 * 2 = 645; the item itself is at x
        // 300.
        Xdotool($"mousemove {(onDelete ? 1185 : 300)} {525 + 60 * item} mousedown 1");
        try
        {
            Until(until, what);
        }
        finally
        {
            // In finally, so a timeout in Until doesn't leave the button down.
            Xdotool("mouseup 1");
        }
    }

    /// <summary>
    /// Waiting for exit makes the move and press happen before Until starts polling.
    /// </summary>
    private static void Xdotool(string arguments) => Process.Start("xdotool", arguments).WaitForExit();
}
