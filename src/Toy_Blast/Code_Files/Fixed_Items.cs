using Microsoft.Xna.Framework.Graphics;

namespace Toy_Blast.Code_Files
{
    /// <summary>
    /// A board item kept beside the cell matrix (an obstacle that may cover several cells),
    /// drawn at its cell; its upper layer is the sprite Matrix_value + "_top" when the atlas has it.
    /// </summary>
    internal class Fixed_Items
    {
        public string Matrix_value;
        int row, col;

        public Fixed_Items(int row, int col, string value)
        {
            this.row = row;
            this.col = col;
            Matrix_value = value;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            GamePlay.Instance.DrawPiece(Matrix_value, row, col);
        }

        public void DrawUpperLayer(SpriteBatch spriteBatch)
        {
            if (GamePlay._sprites.ContainsKey(Matrix_value + "_top"))
            {
                GamePlay.Instance.DrawPiece(Matrix_value + "_top", row, col);
            }
        }
    }
}
