using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Toy_Blast.Code_Files
{
    /// <summary>
    /// A blast waiting its short wind-up at (row, col): "Bomb" (3 x 3), "Big_Bomb" (two bombs,
    /// 5 x 5), "Rocket_Bomb" (three rows and three columns), "Rocket_Rocket" (a row and a
    /// column). count is the number of specials merged into it; the play screen fires it when
    /// Update says the wind-up is over.
    /// </summary>
    internal class Merge_Power_Action
    {
        public int row, col, count;
        public string kind;
        public bool check_collect;
        float time;

        public Merge_Power_Action(int row, int col, string kind, string color, int count, bool check_collect)
        {
            this.row = row;
            this.col = col;
            this.kind = kind;
            this.count = count;
            this.check_collect = check_collect;
        }

        public bool Update(float seconds)
        {
            time += seconds;
            return time >= (kind == "Bomb" ? 0.15f : 0.4f);
        }

        /// <summary>
        /// The special swells on its cell while it winds up.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            GamePlay play = GamePlay.Instance;
            string name = kind.Contains("Bomb") ? "Move_Bomb_Blast" : "Move_Horizontal_Blast";
            SpriteReader.SpriteFrame frame = GamePlay._sprites[name];
            spriteBatch.Draw(Shared.LevelPage.Instance._textures[11], play.CellCenter(row, col), frame._source, Color.White, frame.angle + time * 10, frame.center,
                play._image_mapping_data[name].scale * (1 + time * (count > 1 ? 4 : 2)), SpriteEffects.None, 0);
        }
    }
}
