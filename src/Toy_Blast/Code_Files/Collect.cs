using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TweenAccesors;

namespace Toy_Blast.Code_Files
{
    /// <summary>
    /// A collected piece flying from its cell to its goal in the header; the goal's shown count
    /// goes down when it lands.
    /// </summary>
    internal class Collect
    {
        TweenTexture2D tween;
        SpriteReader.SpriteFrame frame;
        Vector2 target;
        int id;

        /// <summary>
        /// A named piece drawn from atlas sheet texture_index; it spins on its way.
        /// </summary>
        public Collect(int row, int col, int id, int texture_index, string name, float scale, float delay)
        {
            Start(row, col, id, texture_index, name, scale, delay, 4);
        }

        /// <summary>
        /// The goal's own piece, popping on its way (spin and direct are unused).
        /// </summary>
        public Collect(int row, int col, int id, float delay, bool spin, bool direct)
        {
            string name = GamePlay.Instance._list_of_target[id].name;
            Start(row, col, id, 11, name, GamePlay.Instance._image_mapping_data[name].scale, delay, 0);
        }

        void Start(int row, int col, int id, int texture_index, string name, float scale, float delay, int type)
        {
            GamePlay play = GamePlay.Instance;
            this.id = id;
            frame = GamePlay._sprites[name];
            target = play._list_of_target[id].Center;
            tween = new TweenTexture2D(Shared.LevelPage.Instance._textures[texture_index], play.CellCenter(row, col), new Vector2(scale, scale), 0, Color.White);
            play.UpdateTween(tween, target, tween.getPosition(), delay, type);
        }

        public bool Update()
        {
            if (tween.getPosition() != target)
            {
                return false;
            }
            GamePlay.Instance._list_of_target[id]._level_display_count--;
            return true;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(tween._image, tween.getPosition(), frame._source, Color.White, frame.angle + tween.getRotation(), frame.center, tween.getScale(), SpriteEffects.None, 0);
        }
    }
}
