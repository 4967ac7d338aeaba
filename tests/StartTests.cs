/*
 * Checks the first screen of both launcher versions when /sdcard has no libs folder. The status
 * text and the list are read through their field names, which differ between the two versions.
 */
using System.Collections;
using System.IO;
using Microsoft.Xna.Framework.Graphics;
using Xunit;
using static Isolated;

public class StartTests
{
    [Fact]
    public void EnumChildAnchorIndices_starts_with_the_folders_tried_and_the_games_list()
    {
        if (Spawn(this)) return;
        StartsWithoutLibs("EnumChildAnchorIndices.Activity1", "statusMessage", "listBox");
    }

    [Fact]
    public void Content_Type_starts_with_the_folders_tried_and_the_games_list()
    {
        if (Spawn(this)) return;
        StartsWithoutLibs("Content_Type.Activity1", "statusText", "folderList");
    }

    // With no libs folder the game draws, in the Font, the folders it tried and the games list.
    private static void StartsWithoutLibs(string activity, string status, string list)
    {
        // An empty /sdcard gives the search somewhere to look, with no libs folder in it.
        Directory.CreateDirectory(Sdcard);
        Launch(activity, game =>
        {
            // The list field is set before it has items, so the test waits for both.
            Until(() => Field<object>(game, list) != null && Field<IList>(Field<object>(game, list), "Items").Count != 0, "the games list");
            var text = Field<string>(game, status);
            Assert.Contains("/sdcard/!GameDreamFactory/IXBETRA.Libs/    [Not Found]", text);
            // The status names every folder tried, under both roots.
            Assert.Contains("/storage/emulated/0/.!GameDreamFactory/IXBETRA.Libs/    [Not Found]", text);
            Assert.NotNull(Field<SpriteFont>(game, "font"));
            var first = Field<IList>(Field<object>(game, list), "Items")[0];
            Assert.Equal("Select !GameDreamFactory folder", Field<string>(first, "Key"));
        });
    }
}
