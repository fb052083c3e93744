using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Toy_Blast.Code_Files
{
    /// <summary>
    /// A rocket fired from (row, col): two heads fly apart along the row ("H") or the column ("V")
    /// and clear the cells tagged with the rocket's number as they pass them. can_blank empties
    /// the start cell at once; check_collect lets the cleared pieces count toward the goals; fog
    /// leaves a trail; the heads are drawn with _assets[sprite] when show is set.
    /// </summary>
    internal class Rocket
    {
        string tag;
        int row, col, sprite;
        bool horizontal, show, fog, check_collect;
        float distance;

        public Rocket(string dir, int row, int col, int number, bool show, bool fog, int sprite, bool can_blank, bool check_collect)
        {
            horizontal = dir == "H";
            tag = (horizontal ? "Horizontal_Blast" : "Vertical_Blast") + number;
            this.row = row;
            this.col = col;
            this.show = show;
            this.fog = fog;
            this.sprite = sprite;
            this.check_collect = check_collect;
            if (can_blank)
            {
                GamePlay.Instance._matrix[row, col] = "Blank";
            }
        }

        /// <summary>
        /// Flies 900 pixels a second; true once both heads have left the board.
        /// </summary>
        public bool Update(float seconds)
        {
            GamePlay play = GamePlay.Instance;
            distance += 900 * seconds;
            int reach = (int)(distance / play.imageWidth + 0.5f);
            bool done = reach > Math.Max(play.rows, play.cols);
            for (int i = 0; i < play._listOfMatchedBlock.Count; i++)
            {
                Block block = play._listOfMatchedBlock[i];
                if (block.attaching_object == tag && (done || Math.Abs(horizontal ? block.Col - col : block.Row - row) <= reach))
                {
                    play._listOfMatchedBlock.RemoveAt(i--);
                    block.collect = check_collect;
                    block.DeleteBlockFromList(block.Row, block.Col, true);
                }
            }
            return done;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            GamePlay play = GamePlay.Instance;
            Vector2 start = play.CellCenter(row, col), axis = horizontal ? Vector2.UnitX : Vector2.UnitY;
            if (fog)
            {
                Vector2 from = start - axis * distance - new Vector2(axis.Y, axis.X) * 6;
                spriteBatch.Draw(play.screenManager.blank, new Rectangle((int)from.X, (int)from.Y, horizontal ? (int)(2 * distance) : 12, horizontal ? 12 : (int)(2 * distance)), Color.White * 0.4f);
            }
            if (!show)
            {
                return;
            }
            Texture2D head = play._assets[sprite];
            for (int side = -1; side <= 1; side += 2)
            {
                spriteBatch.Draw(head, start + side * axis * distance, null, Color.White, horizontal ? 0 : MathHelper.PiOver2, new Vector2(head.Width / 2, head.Height / 2), 0.5f, side < 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 0);
            }
        }
    }
}
