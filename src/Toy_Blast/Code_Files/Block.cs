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
            GamePlay g = GamePlay.Instance;
            string name = g._matrix[row, col];
            if (name == "None" || name == "Blank")
                return;
            if (name == "Move_Horizontal_Blast")
                g.HorizontalGemRowBlast(row, col);
            else if (name == "Move_Vertical_Blast")
                g.VerticalGemColumnBlast(row, col);
            else if (name == "Move_Bomb_Blast")
                g.BombGemDeletion(row, col, collect);
            else if (name.StartsWith("Move_Color_Blast"))
                g.ColorBlastCode(row, col, "Move_Block" + name[name.Length - 1]);
            else
            {
                int id;
                if (collect && g.ResourcesToCollect(name, out id))
                    g._listOfCollect.Add(new Collect(row, col, id, g._listOfCollect.Count % 10, false, false));
                g.PopBubble(row, col);
                if (show_effect)
                    g._supernova_particle_effects.Add(new SuperNova_Particle_Effect(name, g.CellCenter(row, col)));
                g.AddScore(20);
                g._matrix[row, col] = "Blank";
            }
        }
    }
}
