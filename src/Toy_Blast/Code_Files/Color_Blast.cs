using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Toy_Blast.Code_Files
{
    /// <summary>
    /// A colour magnet fired from (row, col): beams reach every cube of its colour, and after a
    /// moment those cubes are cleared, or turned into change: a special, which then fires (rockets
    /// alternate across and down), or a cube colour (the colour changer). A magnet cell is emptied
    /// at once. is_ring_tool marks the colour crystal booster's use.
    /// </summary>
    internal class Color_Blast
    {
        public bool is_ring_tool;
        int row, col;
        string color, change;
        float time;
        List<Point> targets = new List<Point>();

        public Color_Blast(int row, int col, string color, string change)
        {
            GamePlay play = GamePlay.Instance;
            this.row = row;
            this.col = col;
            this.color = color;
            this.change = change;
            if (play._matrix[row, col].StartsWith("Move_Color_Blast"))
            {
                play._matrix[row, col] = "Blank";
            }
            for (int i = 0; i < play.rows; i++)
            {
                for (int j = 0; j < play.cols; j++)
                {
                    if (play._matrix[i, j] == color)
                    {
                        targets.Add(new Point(i, j));
                    }
                }
            }
        }

        public bool Update(float seconds)
        {
            GamePlay play = GamePlay.Instance;
            time += seconds;
            if (time < 0.6f)
            {
                return false;
            }
            for (int i = 0; i < targets.Count; i++)
            {
                Point cell = targets[i];
                if (play._matrix[cell.X, cell.Y] != color)
                {
                    continue;
                }
                if (change != "")
                {
                    play._matrix[cell.X, cell.Y] = change == "Move_Horizontal_Blast" && i % 2 == 1 ? "Move_Vertical_Blast" : change;
                }
                if (!change.StartsWith("Move_Block"))
                {
                    new Block(cell.X, cell.Y, "Color_Blast").DeleteBlockFromList(cell.X, cell.Y, true);
                }
            }
            return true;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            GamePlay play = GamePlay.Instance;
            Vector2 from = play.CellCenter(row, col);
            foreach (Point cell in targets)
            {
                Vector2 to = play.CellCenter(cell.X, cell.Y) - from;
                spriteBatch.Draw(play.screenManager.blank, from, null, Color.White * 0.7f, (float)System.Math.Atan2(to.Y, to.X), new Vector2(0, 0.5f),
                    new Vector2(to.Length() * System.Math.Min(1, time / 0.4f), 4), SpriteEffects.None, 0);
            }
        }

        /// <summary>
        /// The crystal's ring turning over the picked cube, drawn above the booster tray.
        /// </summary>
        public void DrawOverRing(SpriteBatch spriteBatch)
        {
            GamePlay play = GamePlay.Instance;
            SpriteReader.SpriteFrame frame = GamePlay._sprites["Collect_Color_Blast"];
            spriteBatch.Draw(Shared.LevelPage.Instance._textures[11], play.CellCenter(row, col), frame._source, Color.White, frame.angle + time * 6, frame.center,
                play._image_mapping_data["Collect_Color_Blast"].scale * 1.4f, SpriteEffects.None, 0);
        }
    }
}
