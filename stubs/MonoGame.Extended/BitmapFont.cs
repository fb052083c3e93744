// Stands in for MonoGame.Extended's bitmap fonts (BitmapFont, Size2 and the SpriteBatch.DrawString
// extension): the text is measured and drawn by a SpriteFont built by the content pipeline.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MonoGame.Extended
{
    public struct Size2
    {
        public float Width;
        public float Height;

        public Size2(float width, float height)
        {
            Width = width;
            Height = height;
        }
    }
}

namespace MonoGame.Extended.BitmapFonts
{
    public class BitmapFont
    {
        internal readonly SpriteFont _font;

        public BitmapFont(SpriteFont font)
        {
            _font = font;
        }

        public Size2 MeasureString(string text)
        {
            Vector2 size = _font.MeasureString(text);
            return new Size2(size.X, size.Y);
        }
    }

    public static class BitmapFontExtensions
    {
        public static void DrawString(this SpriteBatch spriteBatch, BitmapFont font, string text, Vector2 position, Color color,
            float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            spriteBatch.DrawString(font._font, text, position, color, rotation, origin, scale, effects, layerDepth);
        }
    }
}
