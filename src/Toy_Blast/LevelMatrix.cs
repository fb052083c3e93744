using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Shared;
using Toy_Blast.Code_Files;

namespace Toy_Blast
{
    /// <summary>
    /// The shipped layouts (levels.xml) and the building of one into the play screen. A row
    /// gives one character per cell: '.' None (a hole), '0' Blank, '1'-'6' cubes, '?' a random
    /// cube, 'H'/'V' rockets, 'B' a bomb, 'a'-'f' colour magnets, 'M' metal. A bubble row marks
    /// bubbles with '*'. A drop row lists, for its column, the pieces that fall in before random
    /// ones. m is the moves, k the number of cube colours, s the score of the first star, h the
    /// tutorial steps split by ',' (one shows at the start, each next one after a move).
    /// </summary>
    internal sealed class LevelMatrix
    {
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

        List<Layout> layouts;

        LevelMatrix()
        {
            using (var stream = Activity1._instance.Assets.Open("levels.xml"))
                layouts = ((Levels)new XmlSerializer(typeof(Levels)).Deserialize(stream)).l;
        }

        public int Count { get { return layouts.Count; } }

        internal static string Piece(char c, int colors)
        {
            switch (c)
            {
                case '.': return "None";
                case '0': return "Blank";
                case 'H': return "Move_Horizontal_Blast";
                case 'V': return "Move_Vertical_Blast";
                case 'B': return "Move_Bomb_Blast";
                case 'M': return "Fixed_Metal";
                case '?': return "Move_Block" + (MainPage.ran.Next(colors) + 1);
            }
            return c >= 'a' ? "Move_Color_Blast_" + (c - 'a' + 1) : "Move_Block" + c;
        }

        public void Level(int id)
        {
            Layout l = layouts[id];
            GamePlay g = GamePlay.Instance;
            int rows = l.r.Count, cols = l.r[0].Length;
            g.rows = rows;
            g.cols = cols;
            g.colors = l.k;
            g.first_star = l.s;
            GamePlay.moves = l.m;
            g._matrix = new string[rows, cols];
            g.borderMatrix = new string[rows, cols];
            g.borderMatrix_above = new string[rows, cols];
            g.temp_calculation_matrix = new string[rows, cols];
            g._block_type_matrix = new string[rows, cols];
            g._crystal_animation = new string[rows, cols];
            g._Bubble_matrix = new bool[rows, cols];
            g._is_toy_matrix = new bool[rows, cols];
            g._bombMovesMatrix = new int[rows, cols];
            g.temp_move_index_matrix = new int[rows, cols];
            g.drops = new Queue<char>[cols];
            for (int j = 0; j < cols; j++)
            {
                g.drops[j] = new Queue<char>(l.d != null && j < l.d.Count && l.d[j] != null ? l.d[j] : "");
                for (int i = 0; i < rows; i++)
                {
                    g._matrix[i, j] = Piece(l.r[i][j], l.k);
                    g._Bubble_matrix[i, j] = l.b != null && i < l.b.Count && j < l.b[i].Length && l.b[i][j] == '*';
                    g._block_type_matrix[i, j] = g._crystal_animation[i, j] = "";
                    g._bombMovesMatrix[i, j] = -1;
                }
            }
            g._list_of_target.Clear();
            for (int i = 0; i < l.g.Count; i++)
            {
                g._list_of_target.Add(new Target(l.g[i].n, l.g[i].v, i));
            }
            g.help_steps = Steps(l);
        }

        static List<int> Steps(Layout l)
        {
            return (l.h ?? "").Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
        }

        /// <summary>
        /// The first layout whose tutorial holds step, -1 if none; layout id is first played at
        /// level id + 1.
        /// </summary>
        public int FirstWith(int step)
        {
            return layouts.FindIndex(l => Steps(l).Contains(step));
        }
    }

    [XmlRoot("levels")]
    public class Levels
    {
        [XmlElement("l")] public List<Layout> l;
    }

    public class Layout
    {
        [XmlAttribute] public int m, k = 6, s = 500;
        [XmlAttribute] public string h;
        [XmlElement("g")] public List<Goal> g;
        [XmlElement("r")] public List<string> r;
        [XmlElement("b")] public List<string> b;
        [XmlElement("d")] public List<string> d;
    }

    public class Goal
    {
        [XmlAttribute] public string n;
        [XmlAttribute] public int v;
    }
}
