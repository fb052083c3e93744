/*
 * Reads the level layouts once from the levels.xml asset into a lazily created single instance. On
 * Level(id) it turns one layout into the GamePlay instance's state: board size, colours, star
 * threshold, moves, freshly allocated per-cell matrices, per-column drop queues, goal targets and
 * tutorial steps. Piece maps each layout character to the piece name stored in the board matrix.
 * Steps parses the tutorial list used both when loading a level and by FirstWith. Levels, Layout
 * and Goal give the XML shape the serializer reads.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Shared;
using Toy_Blast.Code_Files;

namespace Toy_Blast
{
    /// <summary>
    /// The shipped layouts (levels.xml) and the building of one into the play screen. A row
    /// gives one character per cell: '.' None (a hole), '0' Blank, '1'-'6' cubes, '?' a random
    /// cube, 'H'/'V' rockets, 'B' a bomb, 'a'-'f' colour magnets, 'M' metal. A bubbles row marks
    /// bubbles with '*'. A drops row lists, for its column, the pieces that fall in before random
    /// ones. Tutorial steps are split by ',' (one shows at the start, each next one after a move).
    /// </summary>
    internal sealed class LevelMatrix
    {
        /// <summary>
        /// Created on the first read of Instance; the constructor loads the XML at that moment, so
        /// the asset must be readable by then.
        /// </summary>
        static LevelMatrix levelMatrix;
        public static LevelMatrix Instance
        {
            get
            {
                if (levelMatrix == null)
                {
                    levelMatrix = new LevelMatrix();
                }
                return levelMatrix;
            }
        }

        /// <summary>
        /// One entry per level element, in file order; the index is the id that Level and FirstWith
        /// use.
        /// </summary>
        List<Layout> layouts;

        LevelMatrix()
        {
            using (var stream = Activity1._instance.Assets.Open("levels.xml"))
                layouts = ((Levels)new XmlSerializer(typeof(Levels)).Deserialize(stream)).levels;
        }

        public int Count { get { return layouts.Count; } }

        internal static string Piece(char letter, int colors)
        {
            switch (letter)
            {
                case '.': return "None";
                case '0': return "Blank";
                case 'H': return "Move_Horizontal_Blast";
                case 'V': return "Move_Vertical_Blast";
                case 'B': return "Move_Bomb_Blast";
                case 'M': return "Fixed_Metal";
                // Draws a cube colour from 1 to colors, so with 6 colours it yields one of
                // Move_Block1 to Move_Block6.
                case '?': return "Move_Block" + (MainPage.ran.Next(colors) + 1);
            }
            // Letters from 'a' up become colour magnets, e.g. 'c' gives 'c' - 'a' + 1 = 3,
            // "Move_Color_Blast_3"; any other character is appended as a cube, e.g. '4' gives
            // "Move_Block4".
            return letter >= 'a' ? "Move_Color_Blast_" + (letter - 'a' + 1) : "Move_Block" + letter;
        }

        public void Level(int id)
        {
            Layout layout = layouts[id];
            GamePlay play = GamePlay.Instance;
            // The column count comes from the first row alone, so every row must be at least that
            // long or reading row i at column j throws.
            int rows = layout.rows.Count, cols = layout.rows[0].Length;
            play.rows = rows;
            play.cols = cols;
            play.colors = layout.colors;
            play.first_star = layout.first_star;
            GamePlay.moves = layout.moves;
            // Every matrix is allocated anew, so no cell state from the previous level carries
            // over.
            play._matrix = new string[rows, cols];
            play.borderMatrix = new string[rows, cols];
            play.borderMatrix_above = new string[rows, cols];
            play.temp_calculation_matrix = new string[rows, cols];
            play._block_type_matrix = new string[rows, cols];
            play._crystal_animation = new string[rows, cols];
            play._Bubble_matrix = new bool[rows, cols];
            play._is_toy_matrix = new bool[rows, cols];
            play._bombMovesMatrix = new int[rows, cols];
            play.temp_move_index_matrix = new int[rows, cols];
            play.drops = new Queue<char>[cols];
            for (int j = 0; j < cols; j++)
            {
                // A column with no drops entry, or a null one, gets an empty queue.
                play.drops[j] = new Queue<char>(layout.drops != null && j < layout.drops.Count && layout.drops[j] != null ? layout.drops[j] : "");
                for (int i = 0; i < rows; i++)
                {
                    play._matrix[i, j] = Piece(layout.rows[i][j], layout.colors);
                    // Missing or short bubble rows leave those cells without bubbles.
                    play._Bubble_matrix[i, j] = layout.bubbles != null && i < layout.bubbles.Count && j < layout.bubbles[i].Length && layout.bubbles[i][j] == '*';
                    play._block_type_matrix[i, j] = play._crystal_animation[i, j] = "";
                    // -1 marks a cell with no bomb move count.
                    play._bombMovesMatrix[i, j] = -1;
                }
            }
            play._list_of_target.Clear();
            for (int i = 0; i < layout.goals.Count; i++)
            {
                // Each target also keeps its goal's position i in the layout.
                play._list_of_target.Add(new Target(layout.goals[i].name, layout.goals[i].count, i));
            }
            play.help_steps = Steps(layout);
        }

        static List<int> Steps(Layout layout)
        {
            List<int> steps = new List<int>();
            // Empty entries are dropped, so "3,,5" gives [3, 5] and a missing attribute gives no
            // steps; a non-number makes int.Parse throw.
            foreach (string step in (layout.help_steps ?? "").Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                steps.Add(int.Parse(step));
            }
            return steps;
        }

        /// <summary>
        /// The first layout whose tutorial holds step, -1 if none; layout id is first played at
        /// level id + 1.
        /// </summary>
        public int FirstWith(int step)
        {
            // Each layout's steps are parsed again on every call.
            for (int i = 0; i < layouts.Count; i++)
            {
                if (Steps(layouts[i]).Contains(step))
                {
                    return i;
                }
            }
            return -1;
        }
    }

    [XmlRoot("levels")]
    public class Levels
    {
        [XmlElement("level")] public List<Layout> levels;
    }

    public class Layout
    {
        /// <summary>
        /// When an attribute is absent the field keeps its initializer: 6 colours, a first star at
        /// 500, and 0 moves.
        /// </summary>
        [XmlAttribute] public int moves, colors = 6, first_star = 500;
        [XmlAttribute] public string help_steps;
        [XmlElement("goal")] public List<Goal> goals;
        [XmlElement("row")] public List<string> rows;
        [XmlElement("bubbles")] public List<string> bubbles;
        [XmlElement("drops")] public List<string> drops;
    }

    public class Goal
    {
        [XmlAttribute] public string name;
        [XmlAttribute] public int count;
    }
}
