/*
 * Draws solid-colour rectangles by stretching a cached one-pixel texture of that colour through a
 * shared SpriteBatch. Init must be given the device and batch before any drawing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace IXBETRA.Framework.MonoGame
{
    public class Texture2DHelper
    {
        private static GraphicsDevice GraphicsDevice;
        public static SpriteBatch SpriteBatch;
        public static void Init(GraphicsDevice graphicsDevice, SpriteBatch spriteBatch)
        {
            GraphicsDevice = graphicsDevice;
            SpriteBatch = spriteBatch;
        }

        /// <summary>
        /// Holds one 1x1 texture per colour ever drawn; each is created on first use and kept from
        /// then on.
        /// </summary>
        private static Dictionary<Color, Texture2D> _helperList
            = new Dictionary<Color, Texture2D>();

        private static Texture2D Get(Color color)
        {
            if (!_helperList.TryGetValue(color, out var texture))
            {
                texture = new Texture2D(GraphicsDevice, 1, 1);
                texture.SetData(new Color[1] { color });
                _helperList[color] = texture;
            }
            return texture;
        }

        /// <summary>
        /// Scales the pixel by width and height; for example, (10, 20, 100, 5) fills 100 by 5
        /// starting at (10, 20). The white tint keeps the stored colour, and the call has to fall
        /// between the batch's Begin and End.
        /// </summary>
        public static void FillRectangle(float x, float y, float width, float height, Color color)
        {
            SpriteBatch.Draw(Get(color), new Vector2(x, y), null, Color.White, 0f, Vector2.Zero,
                new Vector2(width, height), SpriteEffects.None, 0f);
        }
    }

}
