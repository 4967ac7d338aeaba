using Microsoft.Xna.Framework;

namespace CoreParts
{
    // A library of the test core, which the launcher loads from the core's folder.
    public static class Palette
    {
        public static readonly Color Background = new Color(20, 120, 40);
    }
}
