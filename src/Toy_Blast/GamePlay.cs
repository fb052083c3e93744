/*
 * Runs a level as a set of flags that Update reads each frame, rather than as one call chain:
 * ReInitialize resets them, Update reads taps and advances every effect list, and Draw paints the
 * board, effects, panels and any hint in that order. A tap or booster sets canSetMoveindexMatrix.
 * Update acts on it only once no rocket, merge, colour blast, shuffle or goal panel is running,
 * then alternates settle passes with falling-block animation until a pass creates nothing new.
 * Several outcomes of MatrixUpdate finish later in Update, through timers for bonus, win and
 * shuffle, or through is_check_pending, which waits for flying collect pieces. Cells are addressed
 * as (row, column); a Point holds the row in X and the column in Y.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using MonoGame.Extended.BitmapFonts;
using Shared;
using Toy_Blast.Code_Files;
using TweenAccesors;
using TweenEngine;

namespace Toy_Blast
{
    /// <summary>
    /// The play screen's state and frame loop. A tap clears a group, fires a special or uses the
    /// tray booster picked (no move spent); while rockets fly, bombs wind up and magnets pull,
    /// nothing falls; then pieces fall and refill (SetMoveIndexMatrix, NewBlock) until the board
    /// settles, and MatrixUpdate decides what comes next: bonus time and the win, the extra-moves
    /// offer and the loss, a shuffle, or the next move (with the level's next tutorial step).
    /// </summary>
    internal sealed partial class GamePlay : GameScreen
    {
        /// <summary>
        /// Per-piece drawing data, keyed by piece name in _image_mapping_data: which sprite in
        /// _sprites, which texture index, and the draw scale.
        /// </summary>
        internal class ImageData
        {
            public string image_name;
            public int texture_index;
            public float scale;
        }

        static GamePlay gamePlay;
        /// <summary>
        /// Created on the first read of Instance. The constructor is private, so this is the one
        /// GamePlay all screens share.
        /// </summary>
        public static GamePlay Instance
        {
            get
            {
                if (gamePlay == null)
                {
                    gamePlay = new GamePlay();
                }
                return gamePlay;
            }
        }

        GamePlay()
        {
            // Only taps are enabled; Update also skips any other gesture type it reads.
            myGestureType = GestureType.Tap;
        }

        /// <summary>
        /// Sprite frames keyed by sprite name, each with the source rectangle, angle and centre
        /// used when drawing.
        /// </summary>
        public static Dictionary<string, SpriteReader.SpriteFrame> _sprites = new Dictionary<string, SpriteReader.SpriteFrame>();
        /// <summary>
        /// Static so other screens read and set them. levelNumber is 1-based, so level n plays
        /// valid_levels[n - 1].
        /// </summary>
        public static int levelNumber = 1, levelScore, moves, starCount;
        /// <summary>
        /// Bar pixels added per point scored; ReInitialize derives it from first_star.
        /// </summary>
        public static float stepSize = 1;
        /// <summary>
        /// When true, Update closes the out-of-moves offer and clears it; ReInitialize clears it
        /// for each level.
        /// </summary>
        public static bool is_user_rewarded;

        /// <summary>
        /// The array sizes fix how many numbered files LoadContent loads: SpriteArray_0 to
        /// SpriteArray_34 and assets_0 to assets_33.
        /// </summary>
        public Texture2D[] SpriteArray = new Texture2D[35], _assets = new Texture2D[34];
        Texture2D[] textShadows = new Texture2D[2], textCorner = new Texture2D[12];
        Texture2D gameBackground;
        Rectangle gameBackgroundSource = new Rectangle(0, 0, 480, 800);

        /// <summary>
        /// Maps a level number minus one to the layout that level plays. Its length is the number
        /// of levels, and LevelWon stops unlocking at it.
        /// </summary>
        public int[] valid_levels = new int[1155];
        public int retry_count;
        /// <summary>
        /// canDetectTouch gates board, tray and colour taps and is off while a move resolves.
        /// canGoFurther, while the offer is open, makes Update lose the level.
        /// </summary>
        public bool canGoFurther, canDetectTouch;
        public GamePets panda_game;
        GamePets _hand_spine;
        public Penguin_Rescue.SpineAnimation _video_ad;
        SpineAnimation _bonus_time, caterpiller;
        Xml_Animation _butter_fly, _color_effect, _ice_shine;
        TweenObject _tweenObject = new TweenObject();
        TweenTexture2D _no_more_match, _crystal_star;

        // The board: LevelMatrix fills these from the level data.
        internal int rows, cols, colors, leftGap, upperGap, imageWidth = 50, imageHeight = 50;
        internal float first_star;
        /// <summary>
        /// Piece names per cell. "None" marks a cell outside the board shape, which Draw and
        /// UsePower skip; "Blank" is written where merged specials stood.
        /// </summary>
        internal string[,] _matrix, borderMatrix, borderMatrix_above, temp_calculation_matrix, _block_type_matrix, _crystal_animation;
        /// <summary>
        /// Per cell, whether a bubble covers the piece; PopBubble clears it.
        /// </summary>
        internal bool[,] _Bubble_matrix, _is_toy_matrix;
        internal int[,] _bombMovesMatrix, temp_move_index_matrix;
        /// <summary>
        /// One queue of piece codes per column; NextDrop takes the next one for a refill.
        /// </summary>
        internal Queue<char>[] drops;
        /// <summary>
        /// The layout's tutorial step numbers in order; help_index is the next one ShowNextHelp
        /// will try.
        /// </summary>
        internal List<int> help_steps = new List<int>();
        internal Dictionary<string, ImageData> _image_mapping_data = new Dictionary<string, ImageData>();
        Dictionary<string, Vector3> toy_string_to_list_index = new Dictionary<string, Vector3>();
        List<GamePets> _listof_toys = new List<GamePets>();

        public List<Target> _list_of_target = new List<Target>();
        internal List<Block> _listOfMatchedBlock = new List<Block>();
        internal List<NewBlock> _list_of_new_created_blocks = new List<NewBlock>();
        internal List<Rocket> line_Bullets = new List<Rocket>();
        internal List<Merge_Power_Action> _list_Of_Merge_Power = new List<Merge_Power_Action>();
        internal List<Color_Blast> _list_of_color_blast = new List<Color_Blast>();
        internal List<Collect> _listOfCollect = new List<Collect>();
        internal List<Xml_Animation> _xml_animations = new List<Xml_Animation>(), _star_anim = new List<Xml_Animation>();
        internal List<SuperNova_Particle_Effect> _supernova_particle_effects = new List<SuperNova_Particle_Effect>();
        List<Fixed_Items> _list_of_fixed_items = new List<Fixed_Items>(), _listOfBowling = new List<Fixed_Items>(), _listOfStack = new List<Fixed_Items>(),
            _listOfRotor = new List<Fixed_Items>(), _listOfStatue = new List<Fixed_Items>();
        List<KeyValuePair<string, TweenTexture2D>> _shuffle = new List<KeyValuePair<string, TweenTexture2D>>();

        /// <summary>
        /// Which of the five tray slots are unlocked for this level; PowerTap ignores locked ones.
        /// </summary>
        bool[] is_power_active = new bool[5];
        /// <summary>
        /// Per star: 0 once reached, 1 before; LevelWon counts the zeros.
        /// </summary>
        int[] starImage = new int[3];
        /// <summary>
        /// The star icons' screen centres; _intersect_xy below holds the bar x at which each star
        /// sits.
        /// </summary>
        Vector2[] _star_xy = new Vector2[3];
        float[] _intersect_xy = new float[3];
        Color[] _timer_bomb_moves_color_actual = { Color.Red, Color.Blue, Color.Green, Color.Yellow, Color.Purple, Color.Orange };
        Color _border_Color = Color.White;
        Vector2 eyePostion, eyeScale, moves_bonus_position = new Vector2(240, 450);
        // Hint boxes of the tutorial steps that name these sit at these heights.
        int SimpleGem = 450, ColorGemIndex = 500, BombGem = 480;
        /// <summary>
        /// helpTextNumber is the tutorial step DrawHelpPortrait shows, 0 when none. no_match_frames
        /// counts frames of the no-more-matches banner.
        /// </summary>
        int helpTextNumber, xHelp, yHelp, countGap, bullet_number, help_index, no_match_frames;
        // The tray booster picked (-1 none) and the cube the colour changer picked (row -1 none).
        internal int power_selected = -1, change_row = -1, change_col;
        /// <summary>
        /// timer is shared by the bonus text, win text and shuffle waits; whatever starts one of
        /// them resets it.
        /// </summary>
        float help_box_scale = 1, scale_for_orientation = 1, scal_bomb_effect = 1, bar_length, timer, goal_timer;
        /// <summary>
        /// isUpdateTween is on while new blocks fall; canSetMoveindexMatrix asks Update for a
        /// settle pass.
        /// </summary>
        bool isUpdateTween, canSetMoveindexMatrix, noMoreMatchText, showMovesBonusText, show_you_win_text;
        /// <summary>
        /// is_check_pending makes Update rerun MatrixUpdate once every collect piece has landed.
        /// is_bonus marks that leftover moves were already paid out.
        /// </summary>
        bool is_goal_alert, is_help, is_offer_open, is_check_pending, is_bonus, is_shuffling;

        public override void Initialize()
        {
            // Gives every sprite without a mapping a default one: texture 11 and a scale that fits
            // its longer side to 48 pixels, just inside a 50-pixel cell. A 96 by 64 sprite gets
            // 0.5. The dictionary is never cleared here, so existing entries are kept.
            foreach (KeyValuePair<string, SpriteReader.SpriteFrame> sprite in _sprites)
            {
                if (!_image_mapping_data.ContainsKey(sprite.Key))
                {
                    _image_mapping_data.Add(sprite.Key, new ImageData { image_name = sprite.Key, texture_index = 11, scale = 48f / Math.Max(sprite.Value._source.Width, sprite.Value._source.Height) });
                }
            }
            // Level 1 is the tutorial layout; the others take the remaining layouts in turn.
            int layout_count = LevelMatrix.Instance.Count;
            for (int i = 0; i < valid_levels.Length; i++)
            {
                // With 10 layouts, indexes 0 to 9 map to themselves, 10 to layout 1, 18 to 9 and
                // 19 back to 1, so layout 0 is used only once. At least two layouts are needed:
                // with one, % 0 throws for every index above 0.
                valid_levels[i] = i < layout_count ? i : 1 + (i - 1) % (layout_count - 1);
            }
            // Empties every effect list, so nothing from the last level keeps running or drawing.
            _listOfMatchedBlock.Clear();
            _list_of_new_created_blocks.Clear();
            line_Bullets.Clear();
            _list_Of_Merge_Power.Clear();
            _list_of_color_blast.Clear();
            _listOfCollect.Clear();
            _xml_animations.Clear();
            _star_anim.Clear();
            _supernova_particle_effects.Clear();
            _shuffle.Clear();
            Array.Clear(NewBlock._gap, 0, NewBlock._gap.Length);
            // The animation objects are replaced with new ones each time Initialize runs, which
            // ReInitialize does once per level.
            panda_game = new GamePets("panda");
            _hand_spine = new GamePets("hand");
            _bonus_time = new SpineAnimation("bonus_time", false);
            caterpiller = new SpineAnimation("caterpiller", true);
            _butter_fly = new Xml_Animation(0, 0, "butterfly", true);
            _color_effect = new Xml_Animation(0, 0, "star_anim", true);
            _ice_shine = new Xml_Animation(0, 0, "ice_shine", true);
            base.Initialize();
        }

        public override void LoadContent()
        {
            // Loads numbered textures by index; each array's length decides how many files it
            // expects.
            for (int i = 0; i < SpriteArray.Length; i++)
            {
                SpriteArray[i] = LoadAsset<Texture2D>("gamePlay\\SpriteArray_" + i);
            }
            for (int i = 0; i < _assets.Length; i++)
            {
                _assets[i] = LoadAsset<Texture2D>("gamePlay\\assets_" + i);
            }
            for (int i = 0; i < textShadows.Length; i++)
            {
                textShadows[i] = LoadAsset<Texture2D>("gamePlay\\shadow_" + i);
            }
            for (int i = 0; i < textCorner.Length; i++)
            {
                textCorner[i] = LoadAsset<Texture2D>("gamePlay\\corner_" + i);
            }
            gameBackground = LoadAsset<Texture2D>("gamePlay\\background");
            base.LoadContent();
        }

        /// <summary>
        /// Builds levelNumber afresh (full moves and goals), places the boosters chosen on the
        /// map, and starts the goal panel.
        /// </summary>
        public override void ReInitialize()
        {
            // Initialize runs first so the lists are empty before Level builds the new board.
            Initialize();
            // Loads the layout this level maps to. rows, cols and the matrices are only valid
            // after this call, and the gaps below need them.
            LevelMatrix.Instance.Level(valid_levels[levelNumber - 1]);
            // A layout's tutorial shows on its first level only; a tray booster is unlocked
            // from the level whose tutorial introduces it (step 11, 14, 17, 20, 23) on.
            if (levelNumber > LevelMatrix.Instance.Count)
            {
                help_steps.Clear();
            }
            // The level whose tutorial introduces a booster gives one, saved, to a player with none.
            for (int i = 0; i < 5; i++)
            {
                // Uses the higher of the level played and MainPage.LevelNumber, so replaying an
                // early level keeps slots unlocked that were reached later.
                is_power_active[i] = Math.Max(levelNumber, MainPage.LevelNumber) > LevelMatrix.Instance.FirstWith(11 + 3 * i);
                if (help_steps.Contains(11 + 3 * i) && MainPage._power_count[i] == 0)
                {
                    // Saved through UpdateDatabaseInfo with the same argument pattern SpendPower
                    // uses to store a new count.
                    MainPage._power_count[i] = 1;
                    MainPage.UpdateDatabaseInfo(i, 1, 2, MainPage.TotalCoins);
                }
            }
            // Centres the board. Nine 50-pixel columns on a 480-wide screen give leftGap 15; seven
            // rows give upperGap 220 + 50 = 270, centring them in the 450 pixels below y 220.
            leftGap = (Device_Width - cols * imageWidth) / 2;
            upperGap = 220 + (450 - rows * imageHeight) / 2;
            InitializeBorderMatrix();
            // Only when started from the level page: each booster chosen there becomes a special
            // on a random cube. A used cell is removed from the list, so no two land on the same
            // cube. power[i] lines up with selected_power[i]: a rocket of random direction, a
            // bomb, and a magnet of a random colour from 1 to colors.
            if (LevelPage.camefromLevelPage)
            {
                LevelPage.camefromLevelPage = false;
                string[] power = { MainPage.ran.Next(2) == 0 ? "Move_Horizontal_Blast" : "Move_Vertical_Blast", "Move_Bomb_Blast", "Move_Color_Blast_" + (MainPage.ran.Next(colors) + 1) };
                List<Point> cubes = Cells(IsCubeAt);
                for (int i = 0; i < power.Length; i++)
                {
                    // With fewer cubes than picks, the later picks are skipped.
                    if (LevelPage.Instance.selected_power[i] && cubes.Count > 0)
                    {
                        Point cell = cubes[MainPage.ran.Next(cubes.Count)];
                        cubes.Remove(cell);
                        _matrix[cell.X, cell.Y] = power[i];
                        _supernova_particle_effects.Add(new SuperNova_Particle_Effect("game_star", CellCenter(cell.X, cell.Y)));
                    }
                }
            }
            // The three stars stand at 35 %, 62 % and 88 % of the bar; the first is reached at
            // the level's first_star score, the others more slowly (InterSectWithBar).
            int bar_left = (Device_Width - _assets[23].Width) / 2;
            // With a 300-pixel bar, the first star's bar x is 158 + 0.35 * 300 = 263.
            float[] star_at = { 0.35f, 0.62f, 0.88f };
            for (int i = 0; i < 3; i++)
            {
                starImage[i] = 1;
                _star_xy[i] = new Vector2(bar_left + 27 + star_at[i] * _assets[23].Width, 160 + _assets[23].Height / 2);
                _intersect_xy[i] = 158 + star_at[i] * _assets[23].Width;
            }
            // Pixels per point, so that first_star points reach the first star. With that
            // 300-pixel bar and first_star 1000, stepSize is 105 / 1000 = 0.105.
            stepSize = (_intersect_xy[0] - 158) / first_star;
            levelScore = starCount = 0;
            bar_length = 0;
            bullet_number = help_index = 0;
            // No booster picked and no cube waiting for a colour.
            power_selected = change_row = -1;
            helpTextNumber = 0;
            is_help = is_offer_open = is_check_pending = is_bonus = is_shuffling = false;
            isUpdateTween = canSetMoveindexMatrix = noMoreMatchText = showMovesBonusText = show_you_win_text = false;
            canDetectTouch = canGoFurther = is_user_rewarded = false;

            // The goal panel drops in, stays, and leaves downwards; the board starts after it.
            is_goal_alert = true;
            goal_timer = 0;
            // Stops any goal-panel tween left from the last level, so two sequences never move the
            // same object.
            screenManager.tweenManager.killTarget(_tweenObject);
            _tweenObject.Location = new Vector2(-Device_Height, 0);
            // The panel drops in over 0.8 s, waits 1.4 s and leaves over 0.6 s: 2.8 s in all. That
            // is just inside the 2.9 s after which Update ends the goal alert and asks for the
            // first settle pass.
            Timeline.createSequence().beginSequence()
                .push(Tween.to(_tweenObject, 2, 0.8f).target(0, 0.7f).ease(TweenEquations.easeOutBack))
                .push(Tween.to(_tweenObject, 2, 0.6f).target(Device_Height, 0).ease(TweenEquations.easeInBack).Delay(1.4f))
                .end().start(screenManager.tweenManager);
            base.ReInitialize();
        }

        /// <summary>
        /// Takes floats so half rows and columns work: row -0.5 is the board's top edge. With
        /// leftGap 15, upperGap 220 and 50-pixel cells, (2, 3) gives (190, 345).
        /// </summary>
        internal Vector2 CellCenter(float row, float col)
        {
            return new Vector2(leftGap + col * imageWidth + imageWidth / 2, upperGap + row * imageHeight + imageHeight / 2);
        }

        internal void DrawPiece(string name, int row, int col)
        {
            // Draws the named piece at the cell's centre, whatever _matrix holds there.
            GemsTypeDrawForNoMoreMatch(name, row, col, CellCenter(row, col), -1);
        }

        internal string NextDrop(int col)
        {
            // An empty queue hands '?' to LevelMatrix.Piece instead of dequeuing.
            return LevelMatrix.Piece(drops[col].Count > 0 ? drops[col].Dequeue() : '?', colors);
        }

        internal static bool IsSpecial(string piece)
        {
            // Magnets are matched by prefix, so every colour number counts.
            return piece == "Move_Horizontal_Blast" || piece == "Move_Vertical_Blast" || piece == "Move_Bomb_Blast" || piece.StartsWith("Move_Color_Blast");
        }

        internal void AddScore(int points)
        {
            levelScore += points;
            // The bar grows by points times stepSize but stops at the bar texture's width minus
            // 27; InterSectWithBar then tests the new length against the stars. With stepSize
            // 0.105, 100 points add 10.5 pixels.
            bar_length = Math.Min(bar_length + points * stepSize, _assets[24].Width - 27);
            InterSectWithBar(bar_length);
        }

        internal void PopBubble(int row, int col)
        {
            int resource_collected_id;
            // A cell without a bubble is left alone. A flying collect piece is added only while a
            // Bubble goal still wants one; the pop animation and the clearing happen either way.
            if (_Bubble_matrix[row, col])
            {
                if (ResourcesToCollect("Bubble", out resource_collected_id))
                {
                    _listOfCollect.Add(new Collect(row, col, resource_collected_id, 13, "Bubble", _image_mapping_data["Bubble"].scale, 0.0f));
                }
                _xml_animations.Add(new Xml_Animation(row, col, "bubble", true, false));
                _Bubble_matrix[row, col] = false;
            }
        }

        /// <summary>
        /// Takes one piece from the first goal that still wants it; id is that goal's index.
        /// </summary>
        internal bool ResourcesToCollect(string name, out int id)
        {
            // Goals are checked in list order, so two goals with the same name fill the first
            // before the second. The count drops now, before the collect piece lands, which is why
            // MatrixUpdate waits for _listOfCollect to empty.
            for (id = 0; id < _list_of_target.Count; id++)
            {
                if (_list_of_target[id].name == name && _list_of_target[id].count > 0)
                {
                    _list_of_target[id].count--;
                    return true;
                }
            }
            id = -1;
            return false;
        }

        // True when the cell is already queued.
        private bool InMatchedBlocks(int row, int col)
        {
            // A linear scan; TapCell uses it so a cell already queued is not added twice.
            for (int i = 0; i < _listOfMatchedBlock.Count; i++)
            {
                if (_listOfMatchedBlock[i].Row == row && _listOfMatchedBlock[i].Col == col)
                {
                    return true;
                }
            }
            return false;
        }

        // True when the cell is already winding up a blast.
        private bool InMergedAction(int row, int col)
        {
            for (int i = 0; i < _list_Of_Merge_Power.Count; i++)
            {
                if (_list_Of_Merge_Power[i].row == row && _list_Of_Merge_Power[i].col == col)
                {
                    return true;
                }
            }
            return false;
        }

        // A caged cube has a block type prefix: its sprite is the cage variant.
        private bool CheckForCage(int row, int col)
        {
            return _block_type_matrix[row, col] != "";
        }

        private void Initialize_Achievement(int id)
        {
            // Unlocks the Google Play Games achievement whose id is "achievement_" followed by the
            // number.
            Android.Gms.Games.Achievements.Unlock("achievement_" + id);
        }

        List<Point> Cells(Func<int, int, bool> which)
        {
            // Every cell the predicate accepts, in row-major order from the top-left; Point.X is
            // the row.
            List<Point> cells = new List<Point>();
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    if (which(i, j))
                    {
                        cells.Add(new Point(i, j));
                    }
                }
            }
            return cells;
        }

        bool IsSpecialAt(int row, int col)
        {
            return IsSpecial(_matrix[row, col]);
        }

        /// <summary>
        /// The cells joined to (row, col) through side neighbours: the same cube, or, from a
        /// special, any special.
        /// </summary>
        internal List<Point> Group(int row, int col, bool cube)
        {
            // Breadth-first fill: the list is both the result and the queue, with k walking it
            // while new cells are appended. Cube mode adds side neighbours with exactly the same
            // piece name; special mode adds any special, so a rocket and a bomb join. The start
            // cell is always included, so the count is at least 1.
            string piece = _matrix[row, col];
            Point[] sides = { new Point(1, 0), new Point(-1, 0), new Point(0, 1), new Point(0, -1) };
            List<Point> group = new List<Point>();
            group.Add(new Point(row, col));
            for (int k = 0; k < group.Count; k++)
            {
                foreach (Point side in sides)
                {
                    Point next = new Point(group[k].X + side.X, group[k].Y + side.Y);
                    // Off-board and already listed cells are skipped. Contains is a linear search,
                    // so the fill takes time quadratic in the group size.
                    if (next.X < 0 || next.X >= rows || next.Y < 0 || next.Y >= cols || group.Contains(next))
                    {
                        continue;
                    }
                    if (cube && _matrix[next.X, next.Y] == piece || !cube && IsSpecial(_matrix[next.X, next.Y]))
                    {
                        group.Add(next);
                    }
                }
            }
            return group;
        }

        /// <summary>
        /// A move is left while a special stands on the board or two touching cubes match.
        /// </summary>
        internal bool HasMove()
        {
            // Testing only the right and lower neighbour finds every touching pair once, from its
            // upper-left cell. Equal cubes at (2, 3) and (3, 3) are found from (2, 3).
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    if (IsSpecial(_matrix[i, j]))
                    {
                        return true;
                    }
                    // (i, j) must be a cube; the neighbour only needs the same name.
                    if (CheckSimpleBlock(i, j) && (j + 1 < cols && _matrix[i, j + 1] == _matrix[i, j] || i + 1 < rows && _matrix[i + 1, j] == _matrix[i, j]))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A tap on the board: a group of two or more cubes is cleared (5+ leaves a rocket across
        /// a wide group and down a tall one, 7+ a bomb, 9+ a magnet of its colour); a special
        /// fires, or merges with the specials touching it. Either costs a move.
        /// </summary>
        internal void TapCell(int row, int col)
        {
            string piece = _matrix[row, col];
            bool cube = CheckSimpleBlock(row, col);
            // Taps on anything other than a cube or special, or on a lone cube, return before a
            // move is spent.
            if (!cube && !IsSpecial(piece))
            {
                return;
            }
            List<Point> group = Group(row, col, cube);
            if (cube && group.Count < 2)
            {
                return;
            }
            // From here the move is committed: touches stop until MatrixUpdate turns them back on,
            // and a settle pass is requested.
            canDetectTouch = false;
            canSetMoveindexMatrix = true;
            moves--;
            if (cube)
            {
                // The group's bounding box, used for the rocket direction below.
                int min_row = row, max_row = row, min_col = col, max_col = col;
                foreach (Point cell in group)
                {
                    if (!InMatchedBlocks(cell.X, cell.Y))
                    {
                        _listOfMatchedBlock.Add(new Block(cell.X, cell.Y, "Match"));
                    }
                    min_row = Math.Min(min_row, cell.X);
                    max_row = Math.Max(max_row, cell.X);
                    min_col = Math.Min(min_col, cell.Y);
                    max_col = Math.Max(max_col, cell.Y);
                }
                // Deletes every queued "Match" block, including any already in the list.
                // RemoveAt(i--) keeps the index on the next entry after a removal.
                for (int i = 0; i < _listOfMatchedBlock.Count; i++)
                {
                    Block block = _listOfMatchedBlock[i];
                    if (block.attaching_object == "Match")
                    {
                        _listOfMatchedBlock.RemoveAt(i--);
                        block.DeleteBlockFromList(block.Row, block.Col, true);
                    }
                }
                // The new special is written after the deletion loop, so it is what the tapped
                // cell holds afterwards.
                if (group.Count >= 9)
                {
                    // For a cube named Move_Block3, Substring(10) skips the ten letters of
                    // "Move_Block" and leaves "3", giving Move_Color_Blast_3.
                    _matrix[row, col] = "Move_Color_Blast_" + piece.Substring(10);
                }
                else if (group.Count >= 7)
                {
                    _matrix[row, col] = "Move_Bomb_Blast";
                }
                else if (group.Count >= 5 && max_col - min_col > max_row - min_row)
                {
                    // Wider than tall gives a horizontal rocket: five in a row span 4 columns and
                    // 0 rows. Equal spans, such as an L three cells each way, fall through to a
                    // vertical rocket.
                    _matrix[row, col] = "Move_Horizontal_Blast";
                }
                else if (group.Count >= 5)
                {
                    _matrix[row, col] = "Move_Vertical_Blast";
                }
            }
            else if (group.Count == 1)
            {
                // A lone special is handled as a "Tap" block deleted at its own cell.
                new Block(row, col, "Tap").DeleteBlockFromList(row, col, true);
            }
            else
            {
                // Several touching specials merge into one effect at the tapped cell: each is
                // counted by kind, and its cell is set to "Blank".
                int bombs = 0;
                string magnet = null;
                foreach (Point cell in group)
                {
                    if (_matrix[cell.X, cell.Y] == "Move_Bomb_Blast")
                    {
                        bombs++;
                    }
                    else if (_matrix[cell.X, cell.Y].StartsWith("Move_Color_Blast"))
                    {
                        // A second magnet turns the marker into "all".
                        magnet = magnet == null ? _matrix[cell.X, cell.Y] : "all";
                    }
                    _matrix[cell.X, cell.Y] = "Blank";
                }
                if (magnet == "all")
                {
                    // Two or more magnets run a colour blast for colours 1 to 6, a fixed six
                    // whatever the level's colors count.
                    for (int k = 1; k <= 6; k++)
                    {
                        ColorBlastCode(row, col, "Move_Block" + k);
                    }
                }
                else if (magnet != null)
                {
                    // One magnet with a bomb or rockets. The colour comes from the magnet's last
                    // character, so Move_Color_Blast_4 gives Move_Block4. The call is given
                    // Move_Bomb_Blast when a bomb took part, otherwise Move_Horizontal_Blast.
                    Color_TO_Change_Code(row, col, bombs > 0 ? "Move_Bomb_Blast" : "Move_Horizontal_Blast", "Move_Block" + magnet[magnet.Length - 1]);
                }
                else
                {
                    // Without a magnet: rockets only give Rocket_Rocket, one bomb gives
                    // Rocket_Bomb, and two or more give Big_Bomb. The merge winds up in Update,
                    // and FireMerge then runs it.
                    string kind = "Rocket_Rocket";
                    if (bombs > 1)
                    {
                        kind = "Big_Bomb";
                    }
                    else if (bombs == 1)
                    {
                        kind = "Rocket_Bomb";
                    }
                    _list_Of_Merge_Power.Add(new Merge_Power_Action(row, col, kind, "", group.Count, true));
                }
            }
        }

        void FireMerge(Merge_Power_Action action)
        {
            // Runs a merge once its wind-up is over; Update removes it from the list before
            // calling this.
            if (action.kind == "Bomb")
            {
                BombBlast(action.row, action.col, action.check_collect);
            }
            else if (action.kind == "Big_Bomb")
            {
                BigBombGemDeletion(action.row, action.col);
            }
            else
            {
                // Two rockets clear a cross; a rocket and a bomb three rows and three columns.
                int width = action.kind == "Rocket_Bomb" ? 1 : 0;
                // Offsets run from -width to width: one row and one column for two rockets, three
                // of each for a rocket with a bomb. Rows or columns past the edge are skipped, so
                // at row 0 the row at offset -1 is left out.
                for (int offset = -width; offset <= width; offset++)
                {
                    if (action.row + offset >= 0 && action.row + offset < rows)
                    {
                        HorizontalGemRowBlast(action.row + offset, action.col, false, true, true, 8, false, action.check_collect);
                    }
                    if (action.col + offset >= 0 && action.col + offset < cols)
                    {
                        VerticalGemColumnBlast(action.row, action.col + offset, false, true, true, 8, false, action.check_collect);
                    }
                }
            }
        }

        /// <summary>
        /// Runs once the board has settled.
        /// </summary>
        private void MatrixUpdate(GameTime gameTime)
        {
            // Before the end of the level the collected pieces land, so the counts are final.
            bool done = true;
            // done stays true only if every goal count is zero; an empty goal list counts as done.
            for (int i = 0; i < _list_of_target.Count; i++)
            {
                if (_list_of_target[i].count != 0)
                {
                    done = false;
                }
            }
            if ((done || moves <= 0) && _listOfCollect.Count > 0)
            {
                // Update calls this method again once the last collect piece is gone.
                is_check_pending = true;
                return;
            }
            if (done)
            {
                // Bonus time: the moves left turn into rockets (BonusMoves), every special goes
                // off, and when none is left the level is won.
                if (moves > 0 && !is_bonus)
                {
                    // First pass with moves left: the text shows for 1.8 s, then BonusMoves turns
                    // them into rockets. The settle pass that follows comes back here with
                    // is_bonus set.
                    showMovesBonusText = true;
                }
                else if (!FireSpecials())
                {
                    // Reached only when no special was left to fire; each pass that fires some
                    // settles the board and comes back here until none remain. The win text then
                    // shows for 1.5 s before LevelWon.
                    show_you_win_text = true;
                }
                is_bonus = true;
                timer = 0;
                _bonus_time.Initialize(false);
            }
            else if (moves <= 0)
            {
                // Goals not met and no moves left: the extra-moves offer, or the loss.
                OutOfMoves();
            }
            else if (!HasMove())
            {
                // Shuffle path: the banner scales from 0.2 to full size over 0.5 s while
                // ShowScreen counts frames.
                noMoreMatchText = true;
                no_match_frames = 0;
                _no_more_match = new TweenTexture2D(_assets[27], Vector2(Device_Width / 2, Device_Height / 2), Vector2(0.2f, 0.2f), 0, Color.White);
                Tween.to(_no_more_match, Anim.SCALE, 0.5f).target(1, 1).ease(TweenEquations.easeOutBack).start(screenManager.tweenManager);
            }
            else
            {
                // Only here do touches come back on, and the next tutorial step gets its chance.
                canDetectTouch = true;
                ShowNextHelp();
            }
        }

        bool FireSpecials()
        {
            // Magnets are fired here by colour; the other specials are left to FinalTryAnimation.
            // Returns whether any special stood on the board, and asks for a settle pass when one
            // did.
            List<Point> specials = Cells(IsSpecialAt);
            foreach (Point cell in specials)
            {
                string piece = _matrix[cell.X, cell.Y];
                if (piece.StartsWith("Move_Color_Blast"))
                {
                    ColorBlastCode(cell.X, cell.Y, "Move_Block" + piece[piece.Length - 1]);
                }
            }
            FinalTryAnimation(true);
            canSetMoveindexMatrix = specials.Count > 0;
            return canSetMoveindexMatrix;
        }

        void BonusMoves()
        {
            List<Point> cubes = Cells(IsCubeAt);
            // One rocket per move left, each on a random distinct cube, for 100 points each: 3
            // moves add 300 points. If cubes run out first, the remaining moves are dropped.
            for (; moves > 0 && cubes.Count > 0; moves--)
            {
                Point cell = cubes[MainPage.ran.Next(cubes.Count)];
                cubes.Remove(cell);
                _matrix[cell.X, cell.Y] = MainPage.ran.Next(2) == 0 ? "Move_Horizontal_Blast" : "Move_Vertical_Blast";
                AddScore(100);
            }
            moves = 0;
            canSetMoveindexMatrix = true;
        }

        void OutOfMoves()
        {
            is_offer_open = true;
            // Cleared first so a leftover true does not end the offer at once in Update.
            canGoFurther = false;
            // With 50 coins or more the buy screen shows; otherwise a rewarded video offer if one
            // is ready; otherwise the level is lost at once.
            if (MainPage.TotalCoins >= 50)
            {
                screenManager.setCurrentScreen(BuyScreen.Instance, true, false);
            }
            else if (screenManager.Is_Any_Vidoe_Ad_Available())
            {
                screenManager.setCurrentScreen(RewardVideoPopUp.Instance, true, false);
            }
            else
            {
                LevelLost();
            }
        }

        void LevelLost()
        {
            is_offer_open = false;
            // ReInitialize does not reset this, so it counts losses across attempts.
            retry_count++;
            GameSummary.isLevelComplete = false;
            screenManager.setCurrentScreen(GameSummary.Instance, true, false);
        }

        /// <summary>
        /// Saves the stars and best score, unlocks the next level, pays the coins and shows the
        /// win.
        /// </summary>
        void LevelWon()
        {
            // A reached star shows image 0.
            starCount = 0;
            for (int i = 0; i < starImage.Length; i++)
            {
                if (starImage[i] == 0)
                {
                    starCount++;
                }
            }
            // At least one star is awarded even when the bar reached none.
            starCount = Math.Max(1, starCount);
            new DBHelper.DatabaseHelperClass().UpdateLevelInfo(levelNumber, levelScore, starCount);
            MainPage.Instance.adventure_starList_[levelNumber - 1] = Math.Max(MainPage.Instance.adventure_starList_[levelNumber - 1], starCount);
            // Only winning the furthest level unlocks the next one, and never past the last entry
            // of valid_levels.
            if (levelNumber == MainPage.LevelNumber && MainPage.LevelNumber < valid_levels.Length)
            {
                MainPage.LevelNumber++;
                MainPage.UpdateDatabaseInfo(0, MainPage.LevelNumber, 1, MainPage.TotalCoins);
            }
            // 5 coins per star: 3 stars pay 15.
            GameSummary.coin_given = 5 * starCount;
            MainPage.TotalCoins += GameSummary.coin_given;
            MainPage.UpdateDatabaseInfo(5, MainPage.TotalCoins, 2, MainPage.TotalCoins);
            GameSummary.isLevelComplete = true;
            screenManager.setCurrentScreen(GameSummary.Instance, true, false);
        }

        public void UserClosedVideoWithoutReward()
        {
            // Returns from the video screen first, then shows the loss summary.
            screenManager.swapScreen();
            LevelLost();
        }

        /// <summary>
        /// Called each frame while the "no more matches" banner shows; after 100 frames the
        /// cubes change places (still a move left), flying to their new cells.
        /// </summary>
        private void ShowScreen()
        {
            if (++no_match_frames < 100)
            {
                return;
            }
            noMoreMatchText = false;
            // Only plain cubes move; specials and blockers keep their cells. from[k] is the index
            // of the cube whose name cell k receives.
            List<Point> cells = Cells(CheckSimpleBlock);
            string[] names = new string[cells.Count];
            int[] from = new int[cells.Count];
            for (int k = 0; k < cells.Count; k++)
            {
                names[k] = _matrix[cells[k].X, cells[k].Y];
                from[k] = k;
            }
            // Up to 20 shuffles. The first always runs, and the loop stops once a move exists.
            for (int attempt = 0; attempt < 20 && (attempt == 0 || !HasMove()); attempt++)
            {
                // Fisher–Yates: Next(k + 1) picks 0 to k, so every order is equally likely. Each
                // attempt reshuffles from while names keeps the original names, so the final from
                // still maps each new cell to its old one.
                for (int k = from.Length - 1; k > 0; k--)
                {
                    int other = MainPage.ran.Next(k + 1), held = from[k];
                    from[k] = from[other];
                    from[other] = held;
                }
                for (int k = 0; k < cells.Count; k++)
                {
                    _matrix[cells[k].X, cells[k].Y] = names[from[k]];
                }
            }
            // If no shuffle gave a move, each cube in turn is copied onto its right or lower cube
            // neighbour until a pair exists; this changes the colour counts.
            for (int k = 0; k < cells.Count && !HasMove(); k++)
            {
                Point cell = cells[k];
                if (cell.Y + 1 < cols && CheckSimpleBlock(cell.X, cell.Y + 1))
                {
                    _matrix[cell.X, cell.Y + 1] = _matrix[cell.X, cell.Y];
                }
                else if (cell.X + 1 < rows && CheckSimpleBlock(cell.X + 1, cell.Y))
                {
                    _matrix[cell.X + 1, cell.Y] = _matrix[cell.X, cell.Y];
                }
            }
            // Each cube flies from its old cell, cells[from[k]], to its new one. Draw hides board
            // cubes while is_shuffling and draws these instead, and Update ends the shuffle after
            // 0.8 s with a settle pass.
            for (int k = 0; k < cells.Count; k++)
            {
                TweenTexture2D tween = new TweenTexture2D(LevelPage.Instance._textures[11], CellCenter(cells[from[k]].X, cells[from[k]].Y), Vector2(1, 1), 0, Color.White);
                UpdateTween(tween, CellCenter(cells[k].X, cells[k].Y), tween.getPosition(), 0, 2);
                _shuffle.Add(new KeyValuePair<string, TweenTexture2D>(_matrix[cells[k].X, cells[k].Y], tween));
            }
            is_shuffling = true;
            timer = 0;
        }

        /// <summary>
        /// Shows the level's next tutorial step, leaving out one whose special is not on the
        /// board. A step that follows picking a booster (12, 15, 18, 21, 24) or the colour
        /// changer's cube (25) shows when that pick is the player's action (follow); after a
        /// move it is left out.
        /// </summary>
        void ShowNextHelp(int follow = 0)
        {
            // Steps that do not show are still consumed, so they never come back.
            while (help_index < help_steps.Count)
            {
                int step = help_steps[help_index];
                // With follow set, only that step may show; if the next step is a different one,
                // nothing is consumed.
                if (follow != 0 && step != follow)
                {
                    return;
                }
                help_index++;
                // Without follow, steps 12, 15, 18, 21, 24 and 25 are skipped; step 13, for
                // example, shows.
                bool shows = follow != 0 || !(step >= 12 && step <= 25 && (step % 3 == 0 || step == 25));
                // The special-dependent steps override that, even with follow set, according to
                // what is on the board.
                switch (step)
                {
                    case 4:
                        shows = Has("Move_Horizontal_Blast") || Has("Move_Vertical_Blast");
                        break;
                    case 6:
                        shows = Has("Move_Bomb_Blast");
                        break;
                    case 8:
                        shows = Has("Move_Color_Blast_2");
                        break;
                    case 9:
                        shows = Has("Move_Horizontal_Blast") && Has("Move_Bomb_Blast");
                        break;
                }
                if (shows)
                {
                    helpTextNumber = step;
                    is_help = true;
                    return;
                }
            }
        }

        bool Has(string piece)
        {
            int row, col;
            // Get_Help_element_Available reports row -1 when the piece is absent.
            Get_Help_element_Available(piece, out row, out col);
            return row != -1;
        }

        /// <summary>
        /// Step 4: the path the rocket on the board (the one the hand points at) will clear,
        /// with a rocket head at each end.
        /// </summary>
        private void DrawRocketChangeDirectionHelp()
        {
            int row, col;
            // Same order as step 4's lookup: a horizontal rocket first, then a vertical one.
            Get_Help_element_Available("Move_Horizontal_Blast", out row, out col);
            bool horizontal = row != -1;
            if (!horizontal)
            {
                Get_Help_element_Available("Move_Vertical_Blast", out row, out col);
            }
            if (row == -1)
            {
                return;
            }
            // The ends sit half a cell outside the first and last row, on the board edges. With 9
            // rows, upperGap 220 and 50-pixel cells, y runs from 220 to 670.
            Vector2 from = CellCenter(-0.5f, col), to = CellCenter(rows - 0.5f, col);
            if (horizontal)
            {
                from = CellCenter(row, -0.5f);
                to = CellCenter(row, cols - 0.5f);
            }
            float angle = horizontal ? 0 : MathHelper.PiOver2;
            // A translucent band from one end to the other, with its origin at mid-height of its
            // left edge, turned a quarter turn for a column.
            spriteBatch.Draw(screenManager.blank, from, null, Color.White * 0.4f, angle, Vector2(0, 0.5f), Vector2((to - from).Length(), 12), SpriteEffects.None, 0);
            Texture2D head = _assets[8];
            // The start head is flipped so it mirrors the end head.
            spriteBatch.Draw(head, from, null, Color.White, angle, Vector2(head.Width / 2, head.Height / 2), 0.5f, SpriteEffects.FlipHorizontally, 0);
            spriteBatch.Draw(head, to, null, Color.White, angle, Vector2(head.Width / 2, head.Height / 2), 0.5f, SpriteEffects.None, 0);
        }

        /// <summary>
        /// A tap on tray slot i: a locked slot does nothing, an empty one offers to buy one
        /// (PowerAddScreen); otherwise the booster is picked, or put back when picked already.
        /// </summary>
        void PowerTap(int i)
        {
            // Locked slots return before the click sound plays.
            if (!is_power_active[i])
            {
                return;
            }
            AudioManager.PlaySound("click");
            if (MainPage._power_count[i] == 0)
            {
                PowerAddScreen.Instance._selected_power = i;
                screenManager.setCurrentScreen(PowerAddScreen.Instance, true, false);
                return;
            }
            if (power_selected == i)
            {
                power_selected = -1;
            }
            else
            {
                power_selected = i;
                // Lets the step that follows this pick show: 12 for slot 0, 15 for slot 1, and so
                // on.
                ShowNextHelp(12 + 3 * i);
            }
        }

        /// <summary>
        /// The picked booster used on (row, col): the hammer clears a cube (a special fires),
        /// the row and column cleaners the cell's row or column, the colour crystal every cube
        /// of the cube's colour; the colour changer first waits for a colour (ChooseColor).
        /// </summary>
        void UsePower(int row, int col)
        {
            string piece = _matrix[row, col];
            bool cube = CheckSimpleBlock(row, col);
            // Off-board cells do nothing. The hammer needs a cube or special, and the crystal and
            // changer need a cube; the row and column cleaners take any on-board cell.
            if (piece == "None" || power_selected == 0 && !cube && !IsSpecial(piece) || power_selected > 2 && !cube)
            {
                return;
            }
            if (power_selected == 0)
            {
                new Block(row, col, "Tap").DeleteBlockFromList(row, col, true);
            }
            else if (power_selected == 1)
            {
                HorizontalGemRowBlast(row, col, false, true, true, 8, false);
            }
            else if (power_selected == 2)
            {
                VerticalGemColumnBlast(row, col, false, true, true, 8, false);
            }
            else if (power_selected == 3)
            {
                ColorBlastCode(row, col, piece, false, true);
            }
            else
            {
                // The changer spends nothing yet: it records the cube and waits for ChooseColor.
                change_row = row;
                change_col = col;
                ShowNextHelp(25);
                return;
            }
            SpendPower();
        }

        Vector2 ColorChoice(int k)
        {
            // Colours are centred on x 240, 60 apart, at y 580. With 4 colours, k = 0 sits at 150
            // and k = 3 at 330.
            return Vector2(240 + (k - (colors - 1) / 2f) * 60, 580);
        }

        /// <summary>
        /// A tap while the colour changer waits: a colour other than the picked cube's turns
        /// every cube of the picked colour into it; any other tap drops the picked cube.
        /// </summary>
        void ChooseColor()
        {
            string picked = _matrix[change_row, change_col];
            for (int k = 0; k < colors; k++)
            {
                // A hit is within 25 pixels of a choice's centre; the cube's own colour is
                // ignored.
                if (Microsoft.Xna.Framework.Vector2.Distance(gesture.Position, ColorChoice(k)) < 25 && picked != "Move_Block" + (k + 1))
                {
                    Color_TO_Change_Code(change_row, change_col, "Move_Block" + (k + 1), picked);
                    SpendPower();
                    break;
                }
            }
            // Cleared after any tap, hit or miss. On a miss power_selected stays on the changer,
            // so the next board tap picks a cube again.
            change_row = -1;
        }

        // A booster costs no move: its count drops by one and is saved; the board then settles.
        void SpendPower()
        {
            // Reads power_selected before it is reset below.
            MainPage._power_count[power_selected]--;
            MainPage.UpdateDatabaseInfo(power_selected, MainPage._power_count[power_selected], 2, MainPage.TotalCoins);
            power_selected = -1;
            canDetectTouch = false;
            canSetMoveindexMatrix = true;
        }

        /// <summary>
        /// The picked booster's slot glows; the colour changer shows the colours to choose.
        /// </summary>
        void DrawBooster()
        {
            if (power_selected >= 0)
            {
                // The glow is centred on the slot, at the same x as the tray icon.
                spriteBatch.Draw(SpriteArray[3], Vector2(88 + 77 * power_selected, 705), null, Color.White * 0.6f, 0, Vector2(SpriteArray[3].Width / 2, SpriteArray[3].Height / 2), 1.2f, SpriteEffects.None, 0);
            }
            if (change_row < 0)
            {
                return;
            }
            // A dark strip from y 550 to 610 behind the colour choices at y 580.
            spriteBatch.Draw(screenManager.blank, Rectangle(0, 550, Device_Width, 60), Color.Black * 0.7f);
            for (int k = 0; k < colors; k++)
            {
                GemsTypeDrawForNoMoreMatch("Move_Block" + (k + 1), 0, 0, ColorChoice(k), -1);
            }
        }

        public override void Update(GameTime gameTime)
        {
            float seconds = (float)gameTime.ElapsedGameTime.TotalSeconds;
            panda_game.Update(gameTime.ElapsedGameTime.Milliseconds);
            _hand_spine.Update(gameTime.ElapsedGameTime.Milliseconds);
            _bonus_time.UpdateSlow(gameTime);
            caterpiller.UpdateSlow(gameTime);
            _color_effect.Update();
            _butter_fly.Update();
            _ice_shine.Update();
            // Each list advances and drops finished entries; RemoveAt(i--) keeps the index on the
            // next entry.
            for (int i = 0; i < _star_anim.Count; i++)
            {
                _star_anim[i].Update();
            }
            for (int i = 0; i < _xml_animations.Count; i++)
            {
                _xml_animations[i].Update();
                if (_xml_animations[i].finished)
                {
                    _xml_animations.RemoveAt(i--);
                }
            }
            for (int i = 0; i < _supernova_particle_effects.Count; i++)
            {
                if (_supernova_particle_effects[i].Update(seconds))
                {
                    _supernova_particle_effects.RemoveAt(i--);
                }
            }
            for (int i = 0; i < _listOfCollect.Count; i++)
            {
                if (_listOfCollect[i].Update())
                {
                    _listOfCollect.RemoveAt(i--);
                }
            }

            // Moves bought or rewarded close the offer; closing it without them loses the level.
            if (is_user_rewarded)
            {
                // Rewarded or bought moves close the offer, so the loss check below does not fire.
                is_user_rewarded = is_offer_open = false;
            }
            if (is_offer_open && canGoFurther)
            {
                canGoFurther = false;
                LevelLost();
            }
            // The goal panel ends 2.9 s after ReInitialize, and its end triggers the first settle
            // pass.
            if (is_goal_alert && (goal_timer += seconds) > 2.9f)
            {
                is_goal_alert = false;
                canSetMoveindexMatrix = true;
            }

            for (int i = 0; i < line_Bullets.Count; i++)
            {
                if (line_Bullets[i].Update(seconds))
                {
                    line_Bullets.RemoveAt(i--);
                }
            }
            for (int i = 0; i < _list_Of_Merge_Power.Count; i++)
            {
                Merge_Power_Action action = _list_Of_Merge_Power[i];
                if (action.Update(seconds))
                {
                    // Removed before FireMerge runs the blast.
                    _list_Of_Merge_Power.RemoveAt(i--);
                    FireMerge(action);
                }
            }
            for (int i = 0; i < _list_of_color_blast.Count; i++)
            {
                if (_list_of_color_blast[i].Update(seconds))
                {
                    _list_of_color_blast.RemoveAt(i--);
                }
            }

            // No settle pass runs while new blocks fall. When the last one lands another pass is
            // asked for, so the board keeps settling until a pass creates no new blocks.
            if (isUpdateTween)
            {
                for (int i = 0; i < _list_of_new_created_blocks.Count; i++)
                {
                    if (_list_of_new_created_blocks[i].Update(seconds))
                    {
                        _list_of_new_created_blocks.RemoveAt(i--);
                    }
                }
                if (_list_of_new_created_blocks.Count == 0)
                {
                    isUpdateTween = false;
                    canSetMoveindexMatrix = true;
                }
            }
            else if (canSetMoveindexMatrix && line_Bullets.Count == 0 && _list_Of_Merge_Power.Count == 0 && _list_of_color_blast.Count == 0 && !is_shuffling && !is_goal_alert)
            {
                // A settle pass starts only when no rocket, merge, colour blast, shuffle or goal
                // panel is active, so nothing falls while they run.
                canSetMoveindexMatrix = false;
                SetMoveIndexMatrix(gameTime);
                isUpdateTween = _list_of_new_created_blocks.Count > 0;
            }
            // Reruns MatrixUpdate once every collect piece has landed.
            if (is_check_pending && _listOfCollect.Count == 0)
            {
                is_check_pending = false;
                MatrixUpdate(gameTime);
            }
            // The three waits share timer; MatrixUpdate and ShowScreen reset it when they start
            // one.
            if (showMovesBonusText && (timer += seconds) > 1.8f)
            {
                showMovesBonusText = false;
                BonusMoves();
            }
            if (show_you_win_text && (timer += seconds) > 1.5f)
            {
                show_you_win_text = false;
                LevelWon();
            }
            if (is_shuffling && (timer += seconds) > 0.8f)
            {
                is_shuffling = false;
                _shuffle.Clear();
                canSetMoveindexMatrix = true;
            }

            // Reads every queued gesture this frame and drops non-taps.
            while (TouchPanel.IsGestureAvailable)
            {
                gesture = TouchPanel.ReadGesture();
                if (gesture.GestureType != GestureType.Tap)
                {
                    continue;
                }
                if (is_help)
                {
                    // Continue ends the step; the next shows after the player's next move.
                    int width = (int)(SpriteArray[5].Width * help_box_scale), height = (int)(SpriteArray[5].Height * help_box_scale);
                    // The same rectangle DrawHelpPortrait draws the Continue button in. Every
                    // other tap is ignored while a hint is open.
                    if (screenManager.checkPoints(Rectangle(xHelp + width - _assets[25].Width, yHelp + height - _assets[25].Height / 2, _assets[25].Width, _assets[25].Height)))
                    {
                        AudioManager.PlaySound("click");
                        is_help = false;
                        helpTextNumber = 0;
                    }
                }
                else if (screenManager.Is_Any_Vidoe_Ad_Available() && screenManager.checkPoints(Rectangle(393, 140, 80, 64)))
                {
                    // The free-coin video button is tested before the board, so a tap inside it
                    // never reaches the cells.
                    Activity1.free_coins = true;
                    screenManager._activiy.RunOnUiThread(screenManager.ShowRewardedVideo);
                }
                else if (canDetectTouch && change_row >= 0)
                {
                    // While a cube waits for the colour changer, every tap goes to ChooseColor.
                    ChooseColor();
                }
                else if (canDetectTouch && gesture.Position.Y >= 670 && gesture.Position.Y < 740 && gesture.Position.X >= 49.5f && gesture.Position.X < 434.5f)
                {
                    // Five 77-pixel slots from x 49.5: x 200 gives (200 - 49.5) / 77 = 1.95, which
                    // is slot 1.
                    PowerTap((int)((gesture.Position.X - 49.5f) / 77));
                }
                else if (canDetectTouch && gesture.Position.X >= leftGap && gesture.Position.Y >= upperGap)
                {
                    int row, col;
                    // The board's top and left edges are tested above; the row and column limits
                    // are tested here.
                    GetRowCols(out row, out col);
                    if (row < rows && col < cols && power_selected >= 0)
                    {
                        // A picked booster takes the tap instead of a normal move.
                        UsePower(row, col);
                    }
                    else if (row < rows && col < cols)
                    {
                        TapCell(row, col);
                    }
                }
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Draw(gameBackground, Rectangle(0, 0, Device_Width, Device_Height), Color.White);
            // Bottom row first, so sprites of upper rows are drawn over lower ones. The
            // checkerboard uses Navy where row plus column is even.
            for (int i = rows - 1; i >= 0; i--)
            {
                for (int j = 0; j < cols; j++)
                {
                    if (_matrix[i, j] == "None")
                    {
                        continue;
                    }
                    spriteBatch.Draw(screenManager.blank, Rectangle(leftGap + j * imageWidth, upperGap + i * imageHeight, imageWidth, imageHeight), ((i + j) % 2 == 0 ? Color.Navy : Color.DarkSlateBlue) * 0.7f);
                    // During a shuffle the board cubes are hidden; their flying copies are drawn
                    // from _shuffle.
                    if (!is_shuffling || !CheckSimpleBlock(i, j))
                    {
                        DrawGems(i, j);
                    }
                    // A bubble lets the piece under it show through.
                    if (_Bubble_matrix[i, j])
                    {
                        spriteBatch.Draw(LevelPage.Instance._textures[11], CellCenter(i, j), _sprites["Bubble"]._source, Color.White * 0.5f, _sprites["Bubble"].angle, _sprites["Bubble"].center, _image_mapping_data["Bubble"].scale, SpriteEffects.None, 0);
                    }
                }
            }
            foreach (NewBlock block in _list_of_new_created_blocks)
            {
                // A falling block is drawn at its current row position, block.y, in its final
                // column.
                GemsTypeDrawForNoMoreMatch(block.name, block.final_row, block.final_col, CellCenter(block.y, block.final_col), -1);
            }
            foreach (KeyValuePair<string, TweenTexture2D> shuffled in _shuffle)
            {
                GemsTypeDrawForNoMoreMatch(shuffled.Key, 0, 0, shuffled.Value.getPosition(), -1);
            }
            DrawImage();
            DrawSides();
            foreach (Merge_Power_Action action in _list_Of_Merge_Power)
            {
                action.Draw(spriteBatch);
            }
            foreach (Color_Blast blast in _list_of_color_blast)
            {
                blast.Draw(spriteBatch);
            }
            foreach (Rocket rocket in line_Bullets)
            {
                rocket.Draw(spriteBatch);
            }
            foreach (Xml_Animation animation in _xml_animations)
            {
                animation.Draw(spriteBatch, 0, CellCenter(animation.row, animation.col), 0.6f);
            }
            foreach (SuperNova_Particle_Effect effect in _supernova_particle_effects)
            {
                effect.Draw(spriteBatch);
            }
            DrawHeader(gameTime);
            DrawBooster();
            if (screenManager.screen_orientation == ScreenManager.Orientation.Landscape)
            {
                DrawPowerLandScape(gameTime);
            }
            foreach (Collect collect in _listOfCollect)
            {
                collect.Draw(spriteBatch);
            }
            DrawTextDialogue();
            string text = "";
            if (showMovesBonusText)
            {
                text = "BONUS TIME";
            }
            else if (show_you_win_text)
            {
                text = "LEVEL COMPLETE";
            }
            else if (noMoreMatchText)
            {
                text = "No more matches";
            }
            // Drawn every frame; with no message the string is empty and nothing shows.
            spriteBatch.DrawString(Bitmap_Font, text, Vector2((Device_Width - 0.8f * Bitmap_Font.MeasureString(text).Width) / 2, Device_Height / 2 - 20), Color.White, 0, Vector2(0, 0), 0.8f, SpriteEffects.None, 0);
            // The goal panel and then the hint are drawn last, on top of everything else.
            if (is_goal_alert)
            {
                DrawGoalAlertScreen();
            }
            if (is_help)
            {
                DrawHelpPortrait();
            }
            base.Draw(gameTime);
        }
    }
}
