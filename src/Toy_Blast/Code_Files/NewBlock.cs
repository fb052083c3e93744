namespace Toy_Blast.Code_Files
{
    /// <summary>
    /// A piece falling to (final_row, final_col): one already on the board falls gap rows; a new
    /// one takes the column's next drop and starts above the board, stacked over the other new
    /// ones of its column (_gap counts them).
    /// </summary>
    internal class NewBlock
    {
        public static int[] _gap = new int[20];
        public int final_row, final_col;
        public string name;
        public float y;
        float speed;

        public NewBlock(int row, int col, int gap, bool on_board)
        {
            GamePlay play = GamePlay.Instance;
            final_col = col;
            if (on_board)
            {
                name = play._matrix[row, col];
                final_row = row + gap;
                y = row;
            }
            else
            {
                name = play.NextDrop(col);
                final_row = row;
                y = -(++_gap[col]);
            }
        }

        /// <summary>
        /// Falls faster and faster (in rows per second); on landing the piece is put in the board.
        /// </summary>
        public bool Update(float seconds)
        {
            speed = System.Math.Min(speed + 40 * seconds, 16);
            y += speed * seconds;
            if (y < final_row)
            {
                return false;
            }
            GamePlay.Instance._matrix[final_row, final_col] = name;
            return true;
        }
    }
}
