using System;
using System.Collections.Generic;
using System.Linq;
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
        internal class ImageData
        {
            public string image_name;
            public int texture_index;
            public float scale;
        }

        static GamePlay gamePlay;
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
            myGestureType = GestureType.Tap;
        }

        public static Dictionary<string, SpriteReader.SpriteFrame> _sprites = new Dictionary<string, SpriteReader.SpriteFrame>();
        public static int levelNumber = 1, levelScore, moves, starCount;
        public static float stepSize = 1;
        public static bool is_user_rewarded;

        public Texture2D[] SpriteArray = new Texture2D[35], _assets = new Texture2D[34];
        Texture2D[] textShadows = new Texture2D[2], textCorner = new Texture2D[12];
        Texture2D gameBackground;
        Rectangle gameBackgroundSource = new Rectangle(0, 0, 480, 800);

        public int[] valid_levels = new int[1155];
        public int retry_count;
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
        internal string[,] _matrix, borderMatrix, borderMatrix_above, temp_calculation_matrix, _block_type_matrix, _crystal_animation;
        internal bool[,] _Bubble_matrix, _is_toy_matrix;
        internal int[,] _bombMovesMatrix, temp_move_index_matrix;
        internal Queue<char>[] drops;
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

        bool[] is_power_active = new bool[5];
        int[] starImage = new int[3];
        Vector2[] _star_xy = new Vector2[3];
        float[] _intersect_xy = new float[3];
        Color[] _timer_bomb_moves_color_actual = { Color.Red, Color.Blue, Color.Green, Color.Yellow, Color.Purple, Color.Orange };
        Color _border_Color = Color.White;
        Vector2 eyePostion, eyeScale, moves_bonus_position = new Vector2(240, 450);
        // Hint boxes of the tutorial steps that name these sit at these heights.
        int SimpleGem = 450, ColorGemIndex = 500, BombGem = 480;
        int helpTextNumber, xHelp, yHelp, countGap, bullet_number, help_index, no_match_frames;
        // The tray booster picked (-1 none) and the cube the colour changer picked (row -1 none).
        internal int power_selected = -1, change_row = -1, change_col;
        float help_box_scale = 1, scale_for_orientation = 1, scal_bomb_effect = 1, bar_length, timer, goal_timer;
        bool isUpdateTween, canSetMoveindexMatrix, noMoreMatchText, showMovesBonusText, show_you_win_text;
        bool is_goal_alert, is_help, is_offer_open, is_check_pending, is_bonus, is_shuffling;

        public override void Initialize()
        {
            foreach (KeyValuePair<string, SpriteReader.SpriteFrame> s in _sprites)
            {
                if (!_image_mapping_data.ContainsKey(s.Key))
                    _image_mapping_data.Add(s.Key, new ImageData { image_name = s.Key, texture_index = 11, scale = 48f / Math.Max(s.Value._source.Width, s.Value._source.Height) });
            }
            // Level 1 is the tutorial layout; the others take the remaining layouts in turn.
            int n = LevelMatrix.Instance.Count;
            for (int i = 0; i < valid_levels.Length; i++)
            {
                valid_levels[i] = i < n ? i : 1 + (i - 1) % (n - 1);
            }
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
            for (int i = 0; i < SpriteArray.Length; i++)
                SpriteArray[i] = LoadAsset<Texture2D>("gamePlay\\SpriteArray_" + i);
            for (int i = 0; i < _assets.Length; i++)
                _assets[i] = LoadAsset<Texture2D>("gamePlay\\assets_" + i);
            for (int i = 0; i < textShadows.Length; i++)
                textShadows[i] = LoadAsset<Texture2D>("gamePlay\\shadow_" + i);
            for (int i = 0; i < textCorner.Length; i++)
                textCorner[i] = LoadAsset<Texture2D>("gamePlay\\corner_" + i);
            gameBackground = LoadAsset<Texture2D>("gamePlay\\background");
            base.LoadContent();
        }

        /// <summary>
        /// Builds levelNumber afresh (full moves and goals), places the boosters chosen on the
        /// map, and starts the goal panel.
        /// </summary>
        public override void ReInitialize()
        {
            Initialize();
            LevelMatrix.Instance.Level(valid_levels[levelNumber - 1]);
            // A layout's tutorial shows on its first level only; a tray booster is unlocked
            // from the level whose tutorial introduces it (step 11, 14, 17, 20, 23) on.
            if (levelNumber > LevelMatrix.Instance.Count)
                help_steps.Clear();
            // The level whose tutorial introduces a booster gives one, saved, to a player with none.
            for (int i = 0; i < 5; i++)
            {
                is_power_active[i] = Math.Max(levelNumber, MainPage.LevelNumber) > LevelMatrix.Instance.FirstWith(11 + 3 * i);
                if (help_steps.Contains(11 + 3 * i) && MainPage._power_count[i] == 0)
                {
                    MainPage._power_count[i] = 1;
                    MainPage.UpdateDatabaseInfo(i, 1, 2, MainPage.TotalCoins);
                }
            }
            leftGap = (Device_Width - cols * imageWidth) / 2;
            upperGap = 220 + (450 - rows * imageHeight) / 2;
            InitializeBorderMatrix();
            if (LevelPage.camefromLevelPage)
            {
                LevelPage.camefromLevelPage = false;
                string[] power = { MainPage.ran.Next(2) == 0 ? "Move_Horizontal_Blast" : "Move_Vertical_Blast", "Move_Bomb_Blast", "Move_Color_Blast_" + (MainPage.ran.Next(colors) + 1) };
                List<Point> cubes = Cells(CheckIndex);
                for (int i = 0; i < power.Length; i++)
                {
                    if (LevelPage.Instance.selected_power[i] && cubes.Count > 0)
                    {
                        Point p = cubes[MainPage.ran.Next(cubes.Count)];
                        cubes.Remove(p);
                        _matrix[p.X, p.Y] = power[i];
                        _supernova_particle_effects.Add(new SuperNova_Particle_Effect("game_star", CellCenter(p.X, p.Y)));
                    }
                }
            }
            // The three stars stand at 35 %, 62 % and 88 % of the bar; the first is reached at
            // the level's first_star score, the others more slowly (InterSectWithBar).
            int x0 = (Device_Width - _assets[23].Width) / 2;
            float[] at = { 0.35f, 0.62f, 0.88f };
            for (int i = 0; i < 3; i++)
            {
                starImage[i] = 1;
                _star_xy[i] = new Vector2(x0 + 27 + at[i] * _assets[23].Width, 160 + _assets[23].Height / 2);
                _intersect_xy[i] = 158 + at[i] * _assets[23].Width;
            }
            stepSize = (_intersect_xy[0] - 158) / first_star;
            levelScore = starCount = 0;
            bar_length = 0;
            bullet_number = help_index = 0;
            power_selected = change_row = -1;
            helpTextNumber = 0;
            is_help = is_offer_open = is_check_pending = is_bonus = is_shuffling = false;
            isUpdateTween = canSetMoveindexMatrix = noMoreMatchText = showMovesBonusText = show_you_win_text = false;
            canDetectTouch = canGoFurther = is_user_rewarded = false;

            // The goal panel drops in, stays, and leaves downwards; the board starts after it.
            is_goal_alert = true;
            goal_timer = 0;
            screenManager.tweenManager.killTarget(_tweenObject);
            _tweenObject.Location = new Vector2(-Device_Height, 0);
            Timeline.createSequence().beginSequence()
                .push(Tween.to(_tweenObject, 2, 0.8f).target(0, 0.7f).ease(TweenEquations.easeOutBack))
                .push(Tween.to(_tweenObject, 2, 0.6f).target(Device_Height, 0).ease(TweenEquations.easeInBack).Delay(1.4f))
                .end().start(screenManager.tweenManager);
            base.ReInitialize();
        }

        internal Vector2 CellCenter(float row, float col)
        {
            return new Vector2(leftGap + col * imageWidth + imageWidth / 2, upperGap + row * imageHeight + imageHeight / 2);
        }

        internal void DrawPiece(string name, int row, int col)
        {
            GemsTypeDrawForNoMoreMatch(name, row, col, CellCenter(row, col), -1);
        }

        internal string NextDrop(int col)
        {
            return LevelMatrix.Piece(drops[col].Count > 0 ? drops[col].Dequeue() : '?', colors);
        }

        internal static bool IsSpecial(string piece)
        {
            return piece == "Move_Horizontal_Blast" || piece == "Move_Vertical_Blast" || piece == "Move_Bomb_Blast" || piece.StartsWith("Move_Color_Blast");
        }

        internal void AddScore(int points)
        {
            levelScore += points;
            bar_length = Math.Min(bar_length + points * stepSize, _assets[24].Width - 27);
            InterSectWithBar(bar_length);
        }

        internal void PopBubble(int row, int col)
        {
            int resource_collected_id;
            if (_Bubble_matrix[row, col])
            {
                if (ResourcesToCollect("Bubble", out resource_collected_id))
                    _listOfCollect.Add(new Collect(row, col, resource_collected_id, 13, "Bubble", _image_mapping_data["Bubble"].scale, 0.0f));
                _xml_animations.Add(new Xml_Animation(row, col, "bubble", true, false));
                _Bubble_matrix[row, col] = false;
            }
        }

        /// <summary>
        /// Takes one piece from the first goal that still wants it; id is that goal's index.
        /// </summary>
        internal bool ResourcesToCollect(string name, out int id)
        {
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

        // True when the cell IS already queued.
        private bool NotInMatchedBlocks(int row, int col)
        {
            return _listOfMatchedBlock.Any(b => b.Row == row && b.Col == col);
        }

        // True when the cell IS already winding up a blast.
        private bool NotInMergedAction(int row, int col)
        {
            return _list_Of_Merge_Power.Any(a => a.row == row && a.col == col);
        }

        // A caged cube has a block type prefix: its sprite is the cage variant.
        private bool CheckForCage(int row, int col)
        {
            return _block_type_matrix[row, col] != "";
        }

        private void Initialize_Achievement(int id)
        {
            Android.Gms.Games.Achievements.Unlock("achievement_" + id);
        }

        List<Point> Cells(Func<int, int, bool> which)
        {
            List<Point> cells = new List<Point>();
            for (int i = 0; i < rows; i++)
                for (int j = 0; j < cols; j++)
                    if (which(i, j))
                        cells.Add(new Point(i, j));
            return cells;
        }

        /// <summary>
        /// The cells joined to (row, col) through side neighbours whose piece passes same.
        /// </summary>
        internal List<Point> Group(int row, int col, Func<string, bool> same)
        {
            List<Point> group = new List<Point> { new Point(row, col) };
            for (int k = 0; k < group.Count; k++)
            {
                foreach (Point d in new[] { new Point(1, 0), new Point(-1, 0), new Point(0, 1), new Point(0, -1) })
                {
                    Point p = new Point(group[k].X + d.X, group[k].Y + d.Y);
                    if (p.X >= 0 && p.X < rows && p.Y >= 0 && p.Y < cols && same(_matrix[p.X, p.Y]) && !group.Contains(p))
                        group.Add(p);
                }
            }
            return group;
        }

        /// <summary>
        /// A move is left while a special stands on the board or two touching cubes match.
        /// </summary>
        internal bool HasMove()
        {
            return Cells((i, j) => IsSpecial(_matrix[i, j]) || CheckSimpleBlock(i, j)
                && (j + 1 < cols && _matrix[i, j + 1] == _matrix[i, j] || i + 1 < rows && _matrix[i + 1, j] == _matrix[i, j])).Count > 0;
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
            if (!cube && !IsSpecial(piece))
                return;
            List<Point> group = Group(row, col, cube ? (s => s == piece) : (Func<string, bool>)IsSpecial);
            if (cube && group.Count < 2)
                return;
            canDetectTouch = false;
            canSetMoveindexMatrix = true;
            moves--;
            if (cube)
            {
                foreach (Point p in group)
                    if (!NotInMatchedBlocks(p.X, p.Y))
                        _listOfMatchedBlock.Add(new Block(p.X, p.Y, "Match"));
                for (int i = 0; i < _listOfMatchedBlock.Count; i++)
                {
                    Block b = _listOfMatchedBlock[i];
                    if (b.attaching_object == "Match")
                    {
                        _listOfMatchedBlock.RemoveAt(i--);
                        b.DeleteBlockFromList(b.Row, b.Col, true);
                    }
                }
                if (group.Count >= 9)
                    _matrix[row, col] = "Move_Color_Blast_" + piece.Substring(10);
                else if (group.Count >= 7)
                    _matrix[row, col] = "Move_Bomb_Blast";
                else if (group.Count >= 5)
                    _matrix[row, col] = group.Max(p => p.Y) - group.Min(p => p.Y) > group.Max(p => p.X) - group.Min(p => p.X) ? "Move_Horizontal_Blast" : "Move_Vertical_Blast";
            }
            else if (group.Count == 1)
            {
                new Block(row, col, "Tap").DeleteBlockFromList(row, col, true);
            }
            else
            {
                int bombs = 0;
                string magnet = null;
                foreach (Point p in group)
                {
                    if (_matrix[p.X, p.Y] == "Move_Bomb_Blast")
                        bombs++;
                    else if (_matrix[p.X, p.Y].StartsWith("Move_Color_Blast"))
                        magnet = magnet == null ? _matrix[p.X, p.Y] : "all";
                    _matrix[p.X, p.Y] = "Blank";
                }
                if (magnet == "all")
                    for (int k = 1; k <= 6; k++)
                        ColorBlastCode(row, col, "Move_Block" + k);
                else if (magnet != null)
                    Color_TO_Change_Code(row, col, bombs > 0 ? "Move_Bomb_Blast" : "Move_Horizontal_Blast", "Move_Block" + magnet[magnet.Length - 1]);
                else
                    _list_Of_Merge_Power.Add(new Merge_Power_Action(row, col, bombs > 1 ? "Big_Bomb" : bombs == 1 ? "Rocket_Bomb" : "Rocket_Rocket", "", group.Count, true));
            }
        }

        void FireMerge(Merge_Power_Action a)
        {
            if (a.kind == "Bomb")
                BombBlast(a.row, a.col, a.check_collect);
            else if (a.kind == "Big_Bomb")
                BigBombGemDeletion(a.row, a.col);
            else
            {
                int w = a.kind == "Rocket_Bomb" ? 1 : 0;
                for (int d = -w; d <= w; d++)
                {
                    if (a.row + d >= 0 && a.row + d < rows)
                        HorizontalGemRowBlast(a.row + d, a.col, false, true, true, 8, false, a.check_collect);
                    if (a.col + d >= 0 && a.col + d < cols)
                        VerticalGemColumnBlast(a.row, a.col + d, false, true, true, 8, false, a.check_collect);
                }
            }
        }

        /// <summary>
        /// Runs once the board has settled.
        /// </summary>
        private void MatrixUpdate(GameTime gameTime)
        {
            // Before the end of the level the collected pieces land, so the counts are final.
            bool done = _list_of_target.All(t => t.count == 0);
            if ((done || moves <= 0) && _listOfCollect.Count > 0)
            {
                is_check_pending = true;
                return;
            }
            if (done)
            {
                // Bonus time: the moves left turn into rockets (BonusMoves), every special goes
                // off, and when none is left the level is won.
                if (moves > 0 && !is_bonus)
                {
                    showMovesBonusText = true;
                }
                else if (!FireSpecials())
                {
                    show_you_win_text = true;
                }
                is_bonus = true;
                timer = 0;
                _bonus_time.Initialize(false);
            }
            else if (moves <= 0)
            {
                OutOfMoves();
            }
            else if (!HasMove())
            {
                noMoreMatchText = true;
                no_match_frames = 0;
                _no_more_match = new TweenTexture2D(_assets[27], Vector2(Device_Width / 2, Device_Height / 2), Vector2(0.2f, 0.2f), 0, Color.White);
                Tween.to(_no_more_match, Anim.SCALE, 0.5f).target(1, 1).ease(TweenEquations.easeOutBack).start(screenManager.tweenManager);
            }
            else
            {
                canDetectTouch = true;
                ShowNextHelp();
            }
        }

        bool FireSpecials()
        {
            List<Point> specials = Cells((i, j) => IsSpecial(_matrix[i, j]));
            foreach (Point p in specials)
                if (_matrix[p.X, p.Y].StartsWith("Move_Color_Blast"))
                    ColorBlastCode(p.X, p.Y, "Move_Block" + _matrix[p.X, p.Y][_matrix[p.X, p.Y].Length - 1]);
            FinalTryAnimation(true);
            canSetMoveindexMatrix = specials.Count > 0;
            return canSetMoveindexMatrix;
        }

        void BonusMoves()
        {
            List<Point> cubes = Cells(CheckIndex);
            for (; moves > 0 && cubes.Count > 0; moves--)
            {
                Point p = cubes[MainPage.ran.Next(cubes.Count)];
                cubes.Remove(p);
                _matrix[p.X, p.Y] = MainPage.ran.Next(2) == 0 ? "Move_Horizontal_Blast" : "Move_Vertical_Blast";
                AddScore(100);
            }
            moves = 0;
            canSetMoveindexMatrix = true;
        }

        void OutOfMoves()
        {
            is_offer_open = true;
            canGoFurther = false;
            if (MainPage.TotalCoins >= 50)
                screenManager.setCurrentScreen(BuyScreen.Instance, true, false);
            else if (screenManager.Is_Any_Vidoe_Ad_Available())
                screenManager.setCurrentScreen(RewardVideoPopUp.Instance, true, false);
            else
                LevelLost();
        }

        void LevelLost()
        {
            is_offer_open = false;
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
            starCount = Math.Max(1, starImage.Count(s => s == 0));
            new DBHelper.DatabaseHelperClass().UpdateLevelInfo(levelNumber, levelScore, starCount);
            MainPage.Instance.adventure_starList_[levelNumber - 1] = Math.Max(MainPage.Instance.adventure_starList_[levelNumber - 1], starCount);
            if (levelNumber == MainPage.LevelNumber && MainPage.LevelNumber < valid_levels.Length)
            {
                MainPage.LevelNumber++;
                MainPage.UpdateDatabaseInfo(0, MainPage.LevelNumber, 1, MainPage.TotalCoins);
            }
            GameSummary.coin_given = 5 * starCount;
            MainPage.TotalCoins += GameSummary.coin_given;
            MainPage.UpdateDatabaseInfo(5, MainPage.TotalCoins, 2, MainPage.TotalCoins);
            GameSummary.isLevelComplete = true;
            screenManager.setCurrentScreen(GameSummary.Instance, true, false);
        }

        public void UserClosedVideoWithoutReward()
        {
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
                return;
            noMoreMatchText = false;
            List<Point> cells = Cells(CheckSimpleBlock);
            string[] names = cells.Select(p => _matrix[p.X, p.Y]).ToArray();
            int[] from = Enumerable.Range(0, cells.Count).ToArray();
            for (int t = 0; t < 20 && (t == 0 || !HasMove()); t++)
            {
                from = from.OrderBy(k => MainPage.ran.Next()).ToArray();
                for (int k = 0; k < cells.Count; k++)
                    _matrix[cells[k].X, cells[k].Y] = names[from[k]];
            }
            for (int k = 0; k < cells.Count && !HasMove(); k++)
            {
                Point p = cells[k];
                if (p.Y + 1 < cols && CheckSimpleBlock(p.X, p.Y + 1))
                    _matrix[p.X, p.Y + 1] = _matrix[p.X, p.Y];
                else if (p.X + 1 < rows && CheckSimpleBlock(p.X + 1, p.Y))
                    _matrix[p.X + 1, p.Y] = _matrix[p.X, p.Y];
            }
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
            while (help_index < help_steps.Count)
            {
                int step = help_steps[help_index];
                if (follow != 0 && step != follow)
                    return;
                help_index++;
                if (follow != 0 || !(step >= 12 && step <= 25 && (step % 3 == 0 || step == 25))
                    && (step == 4 ? Has("Move_Horizontal_Blast") || Has("Move_Vertical_Blast")
                    : step == 6 ? Has("Move_Bomb_Blast") : step == 8 ? Has("Move_Color_Blast_2")
                    : step != 9 || Has("Move_Horizontal_Blast") && Has("Move_Bomb_Blast")))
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
            Get_Help_element_Available("Move_Horizontal_Blast", out row, out col);
            bool horizontal = row != -1;
            if (!horizontal)
                Get_Help_element_Available("Move_Vertical_Blast", out row, out col);
            if (row == -1)
                return;
            Vector2 from = horizontal ? CellCenter(row, -0.5f) : CellCenter(-0.5f, col), to = horizontal ? CellCenter(row, cols - 0.5f) : CellCenter(rows - 0.5f, col);
            spriteBatch.Draw(screenManager.blank, from, null, Color.White * 0.4f, horizontal ? 0 : MathHelper.PiOver2, Vector2(0, 0.5f), Vector2((to - from).Length(), 12), SpriteEffects.None, 0);
            Texture2D head = _assets[8];
            spriteBatch.Draw(head, from, null, Color.White, horizontal ? 0 : MathHelper.PiOver2, Vector2(head.Width / 2, head.Height / 2), 0.5f, SpriteEffects.FlipHorizontally, 0);
            spriteBatch.Draw(head, to, null, Color.White, horizontal ? 0 : MathHelper.PiOver2, Vector2(head.Width / 2, head.Height / 2), 0.5f, SpriteEffects.None, 0);
        }

        /// <summary>
        /// A tap on tray slot i: a locked slot does nothing, an empty one offers to buy one
        /// (PowerAddScreen); otherwise the booster is picked, or put back when picked already.
        /// </summary>
        void PowerTap(int i)
        {
            if (!is_power_active[i])
                return;
            AudioManager.PlaySound("click");
            if (MainPage._power_count[i] == 0)
            {
                PowerAddScreen.Instance._selected_power = i;
                screenManager.setCurrentScreen(PowerAddScreen.Instance, true, false);
                return;
            }
            power_selected = power_selected == i ? -1 : i;
            if (power_selected == i)
                ShowNextHelp(12 + 3 * i);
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
            if (piece == "None" || power_selected == 0 && !cube && !IsSpecial(piece) || power_selected > 2 && !cube)
                return;
            if (power_selected == 0)
                new Block(row, col, "Tap").DeleteBlockFromList(row, col, true);
            else if (power_selected == 1)
                HorizontalGemRowBlast(row, col, false, true, true, 8, false);
            else if (power_selected == 2)
                VerticalGemColumnBlast(row, col, false, true, true, 8, false);
            else if (power_selected == 3)
                ColorBlastCode(row, col, piece, false, true);
            else
            {
                change_row = row;
                change_col = col;
                ShowNextHelp(25);
                return;
            }
            SpendPower();
        }

        Vector2 ColorChoice(int k)
        {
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
                if (Microsoft.Xna.Framework.Vector2.Distance(gesture.Position, ColorChoice(k)) < 25 && picked != "Move_Block" + (k + 1))
                {
                    Color_TO_Change_Code(change_row, change_col, "Move_Block" + (k + 1), picked);
                    SpendPower();
                    break;
                }
            }
            change_row = -1;
        }

        // A booster costs no move: its count drops by one and is saved; the board then settles.
        void SpendPower()
        {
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
                spriteBatch.Draw(SpriteArray[3], Vector2(88 + 77 * power_selected, 705), null, Color.White * 0.6f, 0, Vector2(SpriteArray[3].Width / 2, SpriteArray[3].Height / 2), 1.2f, SpriteEffects.None, 0);
            if (change_row < 0)
                return;
            spriteBatch.Draw(screenManager.blank, Rectangle(0, 550, Device_Width, 60), Color.Black * 0.7f);
            for (int k = 0; k < colors; k++)
                GemsTypeDrawForNoMoreMatch("Move_Block" + (k + 1), 0, 0, ColorChoice(k), -1);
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
            _star_anim.ForEach(a => a.Update());
            _xml_animations.ForEach(a => a.Update());
            _xml_animations.RemoveAll(a => a.finished);
            _supernova_particle_effects.RemoveAll(e => e.Update(seconds));
            _listOfCollect.RemoveAll(c => c.Update());

            // Moves bought or rewarded close the offer; closing it without them loses the level.
            if (is_user_rewarded)
            {
                is_user_rewarded = is_offer_open = false;
            }
            if (is_offer_open && canGoFurther)
            {
                canGoFurther = false;
                LevelLost();
            }
            if (is_goal_alert && (goal_timer += seconds) > 2.9f)
            {
                is_goal_alert = false;
                canSetMoveindexMatrix = true;
            }

            for (int i = 0; i < line_Bullets.Count; i++)
                if (line_Bullets[i].Update(seconds))
                    line_Bullets.RemoveAt(i--);
            for (int i = 0; i < _list_Of_Merge_Power.Count; i++)
            {
                Merge_Power_Action a = _list_Of_Merge_Power[i];
                if (a.Update(seconds))
                {
                    _list_Of_Merge_Power.RemoveAt(i--);
                    FireMerge(a);
                }
            }
            for (int i = 0; i < _list_of_color_blast.Count; i++)
                if (_list_of_color_blast[i].Update(seconds))
                    _list_of_color_blast.RemoveAt(i--);

            if (isUpdateTween)
            {
                _list_of_new_created_blocks.RemoveAll(b => b.Update(seconds));
                if (_list_of_new_created_blocks.Count == 0)
                {
                    isUpdateTween = false;
                    canSetMoveindexMatrix = true;
                }
            }
            else if (canSetMoveindexMatrix && line_Bullets.Count == 0 && _list_Of_Merge_Power.Count == 0 && _list_of_color_blast.Count == 0 && !is_shuffling && !is_goal_alert)
            {
                canSetMoveindexMatrix = false;
                SetMoveIndexMatrix(gameTime);
                isUpdateTween = _list_of_new_created_blocks.Count > 0;
            }
            if (is_check_pending && _listOfCollect.Count == 0)
            {
                is_check_pending = false;
                MatrixUpdate(gameTime);
            }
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

            while (TouchPanel.IsGestureAvailable)
            {
                gesture = TouchPanel.ReadGesture();
                if (gesture.GestureType != GestureType.Tap)
                    continue;
                if (is_help)
                {
                    // Continue ends the step; the next shows after the player's next move.
                    int width = (int)(SpriteArray[5].Width * help_box_scale), height = (int)(SpriteArray[5].Height * help_box_scale);
                    if (screenManager.checkPoints(Rectangle(xHelp + width - _assets[25].Width, yHelp + height - _assets[25].Height / 2, _assets[25].Width, _assets[25].Height)))
                    {
                        AudioManager.PlaySound("click");
                        is_help = false;
                        helpTextNumber = 0;
                    }
                }
                else if (screenManager.Is_Any_Vidoe_Ad_Available() && screenManager.checkPoints(Rectangle(393, 140, 80, 64)))
                {
                    Activity1.free_coins = true;
                    screenManager._activiy.RunOnUiThread(screenManager.ShowRewardedVideo);
                }
                else if (canDetectTouch && change_row >= 0)
                {
                    ChooseColor();
                }
                else if (canDetectTouch && gesture.Position.Y >= 670 && gesture.Position.Y < 740 && gesture.Position.X >= 49.5f && gesture.Position.X < 434.5f)
                {
                    PowerTap((int)((gesture.Position.X - 49.5f) / 77));
                }
                else if (canDetectTouch && gesture.Position.X >= leftGap && gesture.Position.Y >= upperGap)
                {
                    int row, col;
                    GetRowCols(out row, out col);
                    if (row < rows && col < cols && power_selected >= 0)
                        UsePower(row, col);
                    else if (row < rows && col < cols)
                        TapCell(row, col);
                }
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Draw(gameBackground, Rectangle(0, 0, Device_Width, Device_Height), Color.White);
            for (int i = rows - 1; i >= 0; i--)
            {
                for (int j = 0; j < cols; j++)
                {
                    if (_matrix[i, j] == "None")
                        continue;
                    spriteBatch.Draw(screenManager.blank, Rectangle(leftGap + j * imageWidth, upperGap + i * imageHeight, imageWidth, imageHeight), ((i + j) % 2 == 0 ? Color.Navy : Color.DarkSlateBlue) * 0.7f);
                    if (!is_shuffling || !CheckSimpleBlock(i, j))
                        DrawGems(i, j);
                    // A bubble lets the piece under it show through.
                    if (_Bubble_matrix[i, j])
                        spriteBatch.Draw(LevelPage.Instance._textures[11], CellCenter(i, j), _sprites["Bubble"]._source, Color.White * 0.5f, _sprites["Bubble"].angle, _sprites["Bubble"].center, _image_mapping_data["Bubble"].scale, SpriteEffects.None, 0);
                }
            }
            foreach (Fixed_Items item in _list_of_fixed_items)
                item.Draw(spriteBatch);
            foreach (Fixed_Items item in _list_of_fixed_items)
                item.DrawUpperLayer(spriteBatch);
            foreach (Fixed_Items item in _listOfBowling.Concat(_listOfStack).Concat(_listOfRotor).Concat(_listOfStatue))
                item.Draw(spriteBatch);
            foreach (NewBlock b in _list_of_new_created_blocks)
                GemsTypeDrawForNoMoreMatch(b.name, b.final_row, b.final_col, CellCenter(b.y, b.final_col), -1);
            foreach (KeyValuePair<string, TweenTexture2D> s in _shuffle)
                GemsTypeDrawForNoMoreMatch(s.Key, 0, 0, s.Value.getPosition(), -1);
            DrawImage();
            DrawSides();
            _list_Of_Merge_Power.ForEach(a => a.Draw(spriteBatch));
            _list_of_color_blast.ForEach(c => c.Draw(spriteBatch));
            line_Bullets.ForEach(r => r.Draw(spriteBatch));
            _xml_animations.ForEach(a => a.Draw(spriteBatch, 0, CellCenter(a.row, a.col), 0.6f));
            _supernova_particle_effects.ForEach(e => e.Draw(spriteBatch));
            DrawHeader(gameTime);
            DrawBooster();
            if (screenManager.screen_orientation == ScreenManager.Orientation.Landscape)
                DrawPowerLandScape(gameTime);
            _listOfCollect.ForEach(c => c.Draw(spriteBatch));
            DrawTextDialogue();
            string text = showMovesBonusText ? "BONUS TIME" : show_you_win_text ? "LEVEL COMPLETE" : noMoreMatchText ? "No more matches" : "";
            spriteBatch.DrawString(Bitmap_Font, text, Vector2((Device_Width - 0.8f * Bitmap_Font.MeasureString(text).Width) / 2, Device_Height / 2 - 20), Color.White, 0, Vector2(0, 0), 0.8f, SpriteEffects.None, 0);
            if (is_goal_alert)
                DrawGoalAlertScreen();
            if (is_help)
                DrawHelpPortrait();
            base.Draw(gameTime);
        }
    }
}
