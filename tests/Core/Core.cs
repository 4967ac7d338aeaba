/*
 * Gives the tests two core games with the same members. Each one appends an entry to Calls for
 * every call it receives: the call's name, plus a key argument for some calls, so a test can see
 * which activity events got through and in what order. The constructor keeps only the graphics
 * device and logs the activity's type name. Draw clears the screen with
 * CoreParts.Palette.Background, so drawing needs that separate assembly to load. Core inherits
 * GameBase, while PlainCore shares no base type with it.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Hardware;
using Android.Locations;
using Android.Views;
using GameDreamFactoryAndroidBase;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

// A core game for the tests: it records each call that reaches it and fills the screen with a
// colour from its own library. Core, with a public constructor, is a GameBase; PlainCore, with an
// internal one, is reached through reflection.
public class Core : GameBase
{
    /// <summary>
    /// Tests look for exact entries such as "OnSensorChanged 1.5", so changing a format here breaks
    /// their assertions; PlainCore's formats must stay the same.
    /// </summary>
    public readonly List<string> Calls = new List<string>();
    private readonly GraphicsDevice device;

    public Core(GraphicsDeviceManager graphics, SpriteBatch spriteBatch, GraphicsDevice device, ContentManager content, Game game, AndroidGameActivity activity)
    {
        this.device = device;
        Calls.Add("new " + activity.GetType().FullName);
    }

    public override void Update(GameTime gameTime) => Calls.Add("Update");
    public override void Draw(GameTime gameTime)
    {
        Calls.Add("Draw");
        // Palette lives in the separate CoreParts assembly, so if that assembly can't be loaded
        // this call fails at run time and no frame is drawn.
        device.Clear(CoreParts.Palette.Background);
    }
    public override void UnloadContent() => Calls.Add("UnloadContent");
    /// <summary>
    /// The first value is formatted with the current culture, so 1.5 gives "OnSensorChanged 1.5"
    /// only where the decimal separator is a point; a reading with no values throws here.
    /// </summary>
    public override void OnSensorChanged(SensorEvent e) => Calls.Add("OnSensorChanged " + e.Values[0]);
    public override void OnLocationChanged(Location location) => Calls.Add("OnLocationChanged " + location.Latitude);
    public override void OnCreateOptionsMenu(IMenu menu) => Calls.Add("OnCreateOptionsMenu");
    public override void OnOptionsItemSelected(IMenuItem item) => Calls.Add("OnOptionsItemSelected");
    public override void Notify(int message, int value, object data) => Calls.Add("Notify " + message);
    /// <summary>
    /// The result prints by its enum name: request code 7 with Result.Ok gives "OnActivityResult 7
    /// Ok".
    /// </summary>
    public override void OnActivityResult(int requestCode, Result resultCode, Intent data) => Calls.Add("OnActivityResult " + requestCode + " " + resultCode);
    public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) => Calls.Add("OnRequestPermissionsResult " + requestCode);
}

public class PlainCore
{
    public readonly List<string> Calls = new List<string>();
    private readonly GraphicsDevice device;

    /// <summary>
    /// Being internal, this constructor is missed by a lookup for public constructors only; a
    /// reflective caller must include non-public ones.
    /// </summary>
    internal PlainCore(GraphicsDeviceManager graphics, SpriteBatch spriteBatch, GraphicsDevice device, ContentManager content, Game game, AndroidGameActivity activity)
    {
        this.device = device;
        Calls.Add("new " + activity.GetType().FullName);
    }

    public void Update(GameTime gameTime) => Calls.Add("Update");
    public void Draw(GameTime gameTime)
    {
        Calls.Add("Draw");
        device.Clear(CoreParts.Palette.Background);
    }
    public void UnloadContent() => Calls.Add("UnloadContent");
    public void OnSensorChanged(SensorEvent e) => Calls.Add("OnSensorChanged " + e.Values[0]);
    public void OnLocationChanged(Location location) => Calls.Add("OnLocationChanged " + location.Latitude);
    public void OnCreateOptionsMenu(IMenu menu) => Calls.Add("OnCreateOptionsMenu");
    public void OnOptionsItemSelected(IMenuItem item) => Calls.Add("OnOptionsItemSelected");
    public void Notify(int message, int value, object data) => Calls.Add("Notify " + message);
    public void OnActivityResult(int requestCode, Result resultCode, Intent data) => Calls.Add("OnActivityResult " + requestCode + " " + resultCode);
    public void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) => Calls.Add("OnRequestPermissionsResult " + requestCode);
}
