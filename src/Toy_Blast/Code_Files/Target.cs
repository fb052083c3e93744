using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MonoGame.Extended.BitmapFonts;
using Shared;

namespace Toy_Blast.Code_Files
{
    /// <summary>
    /// One goal of the level: count pieces named name still to collect, and the count shown,
    /// which goes down as the collected pieces land on the goal in the header.
    /// </summary>
    internal class Target
    {
        public string name;
        public int count, _level_display_count;
        Vector2 position;

        public int Level_display_count { get { return _level_display_count; } }

        public Target(string name, int count, int index)
        {
            this.name = name;
            this.count = _level_display_count = count;
            position = new Vector2(52 + index % 2 * 62, 34 + index / 2 * 58);
        }

        public Vector2 Center { get { return position + new Vector2(20, 20); } }

        /// <summary>
        /// In the header: the piece, then the count left, or a tick once it is met.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            Draw(spriteBatch, position, 0.8f);
            if (_level_display_count > 0)
            {
                spriteBatch.DrawString(GameScreen.Bitmap_Font, _level_display_count + "", position + new Vector2(30, 24), Color.White, 0, Vector2.Zero, 0.45f, SpriteEffects.None, 0);
            }
            else
            {
                spriteBatch.Draw(GamePlay.Instance.SpriteArray[9], position + new Vector2(28, 22), Color.White);
            }
        }

        /// <summary>
        /// The piece in a 50 x 50 box (times scale) whose top left is position.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Vector2 position, float scale)
        {
            GamePlay.ImageData data = GamePlay.Instance._image_mapping_data[name];
            SpriteReader.SpriteFrame frame = GamePlay._sprites[data.image_name];
            spriteBatch.Draw(LevelPage.Instance._textures[data.texture_index], position + new Vector2(25, 25) * scale, frame._source, Color.White, frame.angle, frame.center, data.scale * scale, SpriteEffects.None, 0);
        }
    }
}
