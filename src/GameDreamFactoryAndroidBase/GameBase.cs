using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Hardware;
using Android.Locations;
using Android.Views;
using Microsoft.Xna.Framework;

namespace GameDreamFactoryAndroidBase
{
    /// <summary>
    /// The core game as the launcher sees it: the game loop and the activity events that the
    /// launcher hands on to it.
    /// </summary>
    public abstract class GameBase
    {
        public abstract void Update(GameTime gameTime);

        public abstract void Draw(GameTime gameTime);

        public abstract void UnloadContent();

        public abstract void OnSensorChanged(SensorEvent sensorEvent);

        public abstract void OnLocationChanged(Location location);

        public abstract void OnCreateOptionsMenu(IMenu menu);

        public abstract void OnOptionsItemSelected(IMenuItem item);

        public abstract void Notify(int message, int value, object data);

        public abstract void OnActivityResult(int requestCode, Result resultCode, Intent data);

        public abstract void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults);
    }
}
