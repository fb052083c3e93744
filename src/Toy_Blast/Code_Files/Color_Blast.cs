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
            GamePlay g = GamePlay.Instance;
            this.row = row;
            this.col = col;
            this.color = color;
            this.change = change;
            if (g._matrix[row, col].StartsWith("Move_Color_Blast"))
                g._matrix[row, col] = "Blank";
            for (int i = 0; i < g.rows; i++)
                for (int j = 0; j < g.cols; j++)
                    if (g._matrix[i, j] == color)
                        targets.Add(new Point(i, j));
        }

        public bool Update(float seconds)
        {
            GamePlay g = GamePlay.Instance;
            time += seconds;
            if (time < 0.6f)
                return false;
            for (int k = 0; k < targets.Count; k++)
            {
                Point p = targets[k];
                if (g._matrix[p.X, p.Y] != color)
                    continue;
                if (change != "")
                    g._matrix[p.X, p.Y] = change == "Move_Horizontal_Blast" && k % 2 == 1 ? "Move_Vertical_Blast" : change;
                if (!change.StartsWith("Move_Block"))
                    new Block(p.X, p.Y, "Color_Blast").DeleteBlockFromList(p.X, p.Y, true);
            }
            return true;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            GamePlay g = GamePlay.Instance;
            Vector2 from = g.CellCenter(row, col);
            foreach (Point p in targets)
            {
                Vector2 to = g.CellCenter(p.X, p.Y) - from;
                spriteBatch.Draw(g.screenManager.blank, from, null, Color.White * 0.7f, (float)System.Math.Atan2(to.Y, to.X), new Vector2(0, 0.5f),
                    new Vector2(to.Length() * System.Math.Min(1, time / 0.4f), 4), SpriteEffects.None, 0);
            }
        }

        /// <summary>
        /// The crystal's ring turning over the picked cube, drawn above the booster tray.
        /// </summary>
        public void DrawOverRing(SpriteBatch spriteBatch)
        {
            GamePlay g = GamePlay.Instance;
            SpriteReader.SpriteFrame f = GamePlay._sprites["Collect_Color_Blast"];
            spriteBatch.Draw(Shared.LevelPage.Instance._textures[11], g.CellCenter(row, col), f._source, Color.White, f.angle + time * 6, f.center,
                g._image_mapping_data["Collect_Color_Blast"].scale * 1.4f, SpriteEffects.None, 0);
        }
    }
}
