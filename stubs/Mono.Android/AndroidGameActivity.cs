// Stand-in for MonoGame's Android-only AndroidGameActivity. On a phone MonoGame's Android window
// hands screen touches to TouchPanel; here the mouse plays the finger: a pressed left button on
// the window is one touch at the mouse position.
using System.Reflection;
using Android.Views;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Microsoft.Xna.Framework
{
    public class AndroidGameActivity : Android.App.Activity
    {
        public override void SetContentView(View view)
        {
            base.SetContentView(view);
            var game = (Game)typeof(Game).GetProperty("Instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            game?.Components.Add(new MouseTouch(game));
        }

        private sealed class MouseTouch : GameComponent
        {
            private static readonly MethodInfo AddEvent = typeof(TouchPanel).GetMethod("AddEvent", BindingFlags.NonPublic | BindingFlags.Static,
                new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2) });
            private bool down;

            public MouseTouch(Game game) : base(game)
            {
            }

            public override void Update(GameTime gameTime)
            {
                var mouse = Mouse.GetState();
                var pressed = mouse.LeftButton == ButtonState.Pressed;
                if (pressed || down)
                {
                    var state = !pressed ? TouchLocationState.Released : down ? TouchLocationState.Moved : TouchLocationState.Pressed;
                    AddEvent.Invoke(null, new object[] { 1, state, new Vector2(mouse.X, mouse.Y) });
                }
                down = pressed;
            }
        }
    }
}
