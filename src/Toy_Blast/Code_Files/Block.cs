namespace Toy_Blast.Code_Files
{
    /// <summary>
    /// A board cell waiting to be cleared; attaching_object names what clears it ("Match", a
    /// rocket's "Horizontal_Blast7", "Bomb_Blast", ...).
    /// </summary>
    internal class Block
    {
        public int Row, Col;
        public string attaching_object;
        public bool collect = true;

        public Block(int row, int col, string tag)
        {
            Row = row;
            Col = col;
            attaching_object = tag;
        }

        /// <summary>
        /// Clears the cell: a special fires instead, anything else counts toward the goals,
        /// pops its bubble, scores and leaves a Blank. With show_effect it bursts into pieces.
        /// </summary>
        public void DeleteBlockFromList(int row, int col, bool show_effect)
        {
            GamePlay play = GamePlay.Instance;
            string name = play._matrix[row, col];
            if (name == "None" || name == "Blank")
            {
                return;
            }
            if (name == "Move_Horizontal_Blast")
            {
                play.HorizontalGemRowBlast(row, col);
            }
            else if (name == "Move_Vertical_Blast")
            {
                play.VerticalGemColumnBlast(row, col);
            }
            else if (name == "Move_Bomb_Blast")
            {
                play.BombGemDeletion(row, col, collect);
            }
            else if (name.StartsWith("Move_Color_Blast"))
            {
                play.ColorBlastCode(row, col, "Move_Block" + name[name.Length - 1]);
            }
            else
            {
                int id;
                if (collect && play.ResourcesToCollect(name, out id))
                {
                    play._listOfCollect.Add(new Collect(row, col, id, play._listOfCollect.Count % 10, false, false));
                }
                play.PopBubble(row, col);
                if (show_effect)
                {
                    play._supernova_particle_effects.Add(new SuperNova_Particle_Effect(name, play.CellCenter(row, col)));
                }
                play.AddScore(20);
                play._matrix[row, col] = "Blank";
            }
        }
    }
}
