/*
 * Drives the real game through the shared GameFixture: each test picks a level by its layout,
 * starts it on the GamePlay screen, rewrites the board and the refill queues, then taps cells or
 * screen points and waits for the board to settle before checking pieces, goals, moves, score and
 * stars. Start settles before it writes the board, so the level's own load can't replace the cells
 * a test sets. GamePlay, LevelPage and MainPage are singletons whose static state (moves,
 * levelScore, coins, level numbers) carries from test to test, and two tests put back what they
 * change in finally blocks. Private fields are read or set by name through GameFixture.Field and
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DBHelper;
using Microsoft.Xna.Framework;
using Shared;
using Toy_Blast.Code_Files;
using TweenAccesors;
using Xunit;

namespace Toy_Blast.Tests
{
    /// <summary>
    /// A level from the map's play panel to its end: what a player does there, through the real
    /// game, then the rules of play that rests on. Boards are written in LevelMatrix's letters;
    /// '-' (and any cell left out) is a filler of cubes 1 and 2 in vertical pairs, and every
    /// column then drops cubes 6, so what was cleared can be told from what refilled.
    /// </summary>
    [Collection("game")]
    public class PlayTests
    {
        /// <summary>
        /// One fixture is shared by every class in the "game" collection; xUnit runs a collection's
        /// tests one at a time, which matters because the screens and counters used here are static
        /// singletons.
        /// </summary>
        private readonly GameFixture game;
        /// <summary>
        /// Read through Instance at each use rather than kept in a field, so each access sees the
        /// GamePlay the game currently holds.
        /// </summary>
        private GamePlay play { get { return GamePlay.Instance; } }
        private LevelPage map { get { return LevelPage.Instance; } }

        public PlayTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>The first level past the tutorials (and past after) that plays the layout.</summary>
        private int LevelOf(int layout, int after = 0)
        {
            // valid_levels is read only after Initialize has run on the play screen.
            play.Initialize();
            // Example: with LevelMatrix holding 10 entries and after = 0 the search starts at
            // level 11, checking valid_levels[10]; with after = 14 it starts at 15, so passing a
            // level already found gives the next level with the same layout.
            int level = Math.Max(LevelMatrix.Instance.Count, after) + 1;
            // valid_levels is indexed from zero while levels count from one, hence level - 1.
            while (play.valid_levels[level - 1] != layout)
                level++;
            return level;
        }

        /// <summary>Starts the level as the newest one and, once the board takes taps, writes it.</summary>
        private void Start(int level, bool waitGoalPanel, params string[] board)
        {
            // MainPage's and GamePlay's level numbers are both set, and camefromLevelPage is
            // cleared, before the screen switch that starts the level.
            MainPage.LevelNumber = GamePlay.levelNumber = level;
            LevelPage.camefromLevelPage = false;
            game.Screens.setCurrentScreen(play, false, false);
            if (!waitGoalPanel)
                typeof(GamePlay).GetField("goal_timer", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(play, 3f);
            // The board is written only after this wait, so the cells set below are what the first
            // tap sees.
            Settle();
            for (int i = 0; i < play.rows; i++)
                for (int j = 0; j < play.cols; j++)
                {
                    // Rows past the end of board, and columns past the end of a row, count as '-';
                    // an empty string leaves its whole row as filler.
                    char c = i < board.Length && j < board[i].Length ? board[i][j] : '-';
                    // Filler is '1' + (i / 2 + j) % 2: in column 0, rows 0 and 1 get 1 and rows 2
                    // and 3 get 2; in column 1, rows 0 and 1 get 2. Each filler cube is thus in a
                    // vertical pair with a different cube on every side, so tapping filler ringed
                    // by filler clears exactly two cubes.
                    play._matrix[i, j] = LevelMatrix.Piece(c == '-' ? (char)('1' + (i / 2 + j) % 2) : c, play.colors);
                }
            // Every column's refill queue becomes twenty cube-6 letters, so a cell showing
            // Move_Block6 afterwards is one that was refilled.
            for (int j = 0; j < play.cols; j++)
                play.drops[j] = new Queue<char>(new string('6', 20));
        }

        /// <summary>Until the board takes taps again and the collected pieces have landed.</summary>
        private void Settle()
        {
            // Goal display counts lag the real counts until this wait has passed, as the first
            // group tap in the groups test shows.
            game.Until(() => play.canDetectTouch && play._listOfCollect.Count == 0);
        }

        private void Tap(int row, int col)
        {
            // CellCenter gives the cell's screen point, so the tap goes through the same touch
            // handling as any other screen tap.
            Vector2 p = play.CellCenter(row, col);
            game.Tap(p.X, p.Y);
        }

        private void Goals(params int[] counts)
        {
            // count and _level_display_count are set together so they agree from the start;
            // counts[i] goes to target i, and more counts than targets throws.
            for (int i = 0; i < counts.Length; i++)
                play._list_of_target[i].count = play._list_of_target[i]._level_display_count = counts[i];
        }

        /// <summary>
        /// Cast&lt;string&gt; walks the two-dimensional matrix row by row, so Pieces names every
        /// cell, holes and blanks included.
        /// </summary>
        private IEnumerable<string> Pieces { get { return play._matrix.Cast<string>(); } }

        /// <summary>
        /// Sorted so comparisons don't depend on where each special sits on the board.
        /// </summary>
        private string[] Specials { get { return Pieces.Where(GamePlay.IsSpecial).OrderBy(s => s).ToArray(); } }

        private bool Flag(string name)
        {
            // Reads a private bool field of GamePlay by name.
            return GameFixture.Field<bool>(play, name);
        }

        private void TapTexture(Microsoft.Xna.Framework.Graphics.Texture2D texture, int x, int y)
        {
            // Taps the centre of the texture as drawn with its top-left corner at (x, y).
            game.Tap(x + texture.Width / 2, y + texture.Height / 2);
        }

        [Fact]
        public void PlayPanelShowsTheTappedLevelAndStartsItWithTheBoostersSelectedOrBought()
        {
            int level = LevelOf(2);
            DatabaseHelperClass db = new DatabaseHelperClass();
            // The six values ReadPowerInfo(i, 3) returns are kept so the finally block can write
            // them back and MainPage.Initialize can reload them, keeping later tests in the
            // collection clear of the booster bought here.
            string[] saved = Enumerable.Range(0, 6).Select(i => db.ReadPowerInfo(i, 3)).ToArray();
            try
            {
                PlayPanel(level, db);
            }
            finally
            {
                for (int i = 0; i < 6; i++)
                    db.UpdatePowerInfo(i, 3, saved[i], "0");
                MainPage.Instance.Initialize();
            }
        }

        private void PlayPanel(int level, DatabaseHelperClass db)
        {
            // The first write sets the map's reached level to level + 2, checked right after
            // OpenMap; the next sets 120 coins, which the purchase below brings to 70.
            MainPage.UpdateDatabaseInfo(0, level + 2, 1, 120);
            MainPage.UpdateDatabaseInfo(5, 120, 2, 120);
            for (int i = 0; i < 3; i++)
            {
                // Booster 0 starts with one in stock and boosters 1 and 2 with none; stock decides
                // whether a slot tap selects the booster or opens PowerAddScreen.
                MainPage.UpdateDatabaseInfo(i, i == 0 ? 1 : 0, 3, 120);
                MainPage.UpdateDatabaseInfo(i + 3, 1, 3, 120);
            }
            game.OpenMap();
            Assert.Equal(level + 2, map.calculateLevel);
            // After a tap on texture 10 here no play panel shows; the same texture, tapped at
            // (370, 305), closes PowerAddScreen below and BuyScreen in the offer test.
            TapTexture(map._textures[10], 375, 170);
            Assert.False(map.isPlayScreen);

            // Level nodes are stored in _levelPositions from index 0, so level n is entry n - 1.
            Vector2 node = GameFixture.Field<List<Vector2>>(map, "_levelPositions")[level - 1];
            game.Tap(node.X, node.Y);
            Assert.True(map.isPlayScreen);
            Assert.Equal(level, map.calculateLevel);
            Assert.Equal(new[] { "Bubble" }, play._list_of_target.Select(t => t.name));
            // Waits for the panel's slide to end at Y = 0, so the booster taps hit their final
            // places.
            game.Until(() => GameFixture.Field<TweenObject>(map, "_tweenObject").Location.Y == 0);

            // Each tap on the first slot flips selected_power[0]: off again after two taps, on
            // after a third.
            game.Tap(158, 510);
            game.Tap(158, 510);
            Assert.False(map.selected_power[0]);
            game.Tap(158, 510);
            Assert.True(map.selected_power[0]);

            // With no stock the second slot opens PowerAddScreen instead of selecting; buying
            // there takes 50 coins (120 to 70) and saves a stock of "1", after which the same slot
            // selects.
            game.Tap(238, 510);
            Assert.Same(PowerAddScreen.Instance, game.Screens.CurrentScreen);
            Assert.Equal(6, PowerAddScreen.Instance._selected_power);
            TapTexture(play.SpriteArray[16], (480 - play.SpriteArray[16].Width) / 2, 500);
            Assert.Same(map, game.Screens.CurrentScreen);
            Assert.Equal(70, MainPage.TotalCoins);
            Assert.Equal("1", db.ReadPowerInfo(1, 3));
            game.Tap(238, 510);
            Assert.True(map.selected_power[1]);

            // Closing PowerAddScreen without buying costs no coins and leaves the third slot
            // unselected.
            game.Tap(318, 510);
            Assert.Same(PowerAddScreen.Instance, game.Screens.CurrentScreen);
            TapTexture(map._textures[10], 370, 305);
            Assert.Same(map, game.Screens.CurrentScreen);
            Assert.Equal(70, MainPage.TotalCoins);
            Assert.False(map.selected_power[2]);

            // Starting uses up both selected boosters, so every _power_count entry and booster 0's
            // saved stock reach zero, and the new board holds one bomb and one rocket but no color
            // blast.
            game.Tap(240, 600);
            Assert.Same(play, game.Screens.CurrentScreen);
            Assert.Equal(level, GamePlay.levelNumber);
            Assert.Equal(new[] { 0, 0, 0 }, map._power_count);
            Assert.Equal("0", db.ReadPowerInfo(0, 3));
            Assert.Equal(1, Pieces.Count(p => p == "Move_Bomb_Blast"));
            Assert.Equal(1, Pieces.Count(p => p.EndsWith("l_Blast")));
            Assert.DoesNotContain(Pieces, p => p.StartsWith("Move_Color_Blast"));
        }

        [Fact]
        public void GroupsClearAndLeaveSpecialsThatFireAndMergeWhileGoalsMovesScoreAndStarsCount()
        {
            // Row 7 column 0 is a lone cube 3 and row 0 starts with a pair; row 1 holds five 4s in
            // a line, rows 2-3 seven 5s and rows 5-6 nine 3s, and H and B sit side by side at the
            // bottom right.
            Start(LevelOf(1), true,
                "33-------",
                "--44444--",
                "-555-----",
                "-5555----",
                "---------",
                "----333--",
                "---333333",
                "3-3----HB");
            int moves = GamePlay.moves;
            Target goal = play._list_of_target[0];
            Assert.Equal("Move_Block3", goal.name);
            Goals(15, 15);

            // A lone cube is no move: moves, score and the cell stay as they were and taps are
            // still taken.
            Tap(7, 0);
            Assert.True(play.canDetectTouch);
            Assert.Equal(moves, GamePlay.moves);
            Assert.Equal(0, GamePlay.levelScore);
            Assert.Equal("Move_Block3", play._matrix[7, 0]);

            // The pair scores 20 a cube; goal.count drops to 13 at once while _level_display_count
            // stays 15 until the collected cubes land.
            Tap(0, 0);
            Assert.Equal(13, goal.count);
            Assert.Equal(15, goal._level_display_count);
            Assert.Equal(moves - 1, GamePlay.moves);
            Assert.Equal(40, GamePlay.levelScore);
            Settle();
            Assert.Equal(13, goal._level_display_count);

            // Five in a line make a rocket along the line, seven a bomb and nine a color blast of
            // the cleared color, each at the tapped cell; tapping it again fires and removes it.
            // The rocket's row 1 and the bomb's square around (3, 2) both lie above rows 5 and 6,
            // so the nine 3s are still in place for the third round.
            int[,] specials = { { 1, 4 }, { 3, 2 }, { 6, 5 } };
            string[] made = { "Move_Horizontal_Blast", "Move_Bomb_Blast", "Move_Color_Blast_3" };
            for (int k = 0; k < 3; k++)
            {
                Tap(specials[k, 0], specials[k, 1]);
                Settle();
                Assert.Equal(new[] { made[k], "Move_Bomb_Blast", "Move_Horizontal_Blast" }.OrderBy(s => s), Specials);
                int score = GamePlay.levelScore;
                Tap(specials[k, 0], specials[k, 1]);
                Settle();
                Assert.Equal(new[] { "Move_Bomb_Blast", "Move_Horizontal_Blast" }, Specials);
                Assert.True(GamePlay.levelScore > score);
            }
            // The board held 13 cube 3s against a goal of 15: 2 from the pair, 9 from the group
            // and the last 2 from the color blast, leaving 2.
            Assert.DoesNotContain("Move_Block3", Pieces);
            Assert.Equal(2, goal.count);
            Assert.Equal(10, play._list_of_target[1].count);

            // Tapping H beside B merges and clears both; counting the taps that spent a move (the
            // pair, three makers, three fires and this one) gives the 8 checked below, the
            // lone-cube tap having cost none.
            Tap(7, 7);
            Settle();
            Assert.Empty(Specials);
            Assert.Equal(moves - 8, GamePlay.moves);
            // starImage entries go from 1 to 0 as stars are earned, so a 0 in the first slot means
            // the first star was reached.
            Assert.Equal(0, GameFixture.Field<int[]>(play, "starImage")[0]);
        }

        [Fact]
        public void WinningUnlocksTheNextLevelAndSavesItsStarsAndCoins()
        {
            int level = LevelOf(1);
            // Coins start at zero so the saved total afterwards is exactly the reward of 5 coins
            // per star.
            MainPage.TotalCoins = 0;
            Start(level, true, "33");
            // The two 3s make up the whole first goal and the second is already met, so one tap
            // wins.
            Goals(2, 0);
            int moves = GamePlay.moves;
            Tap(0, 0);
            // Leftover moves are turned into score before the summary appears, with a wait limit
            // of 1500; hence the bound of the pair's 40 plus at least 100 for each of the moves -
            // 1 left.
            game.Until(() => Flag("showMovesBonusText"));
            game.Until(() => game.Screens.CurrentScreen == GameSummary.Instance, 1500);
            Assert.True(GameSummary.isLevelComplete);
            Assert.True(GamePlay.levelScore >= 40 + 100 * (moves - 1));

            // Initialize reloads from the database, so the next level, stars and coins checked
            // below are what was saved.
            MainPage.Instance.Initialize();
            Assert.Equal(level + 1, MainPage.LevelNumber);
            Assert.InRange(GamePlay.starCount, 1, 3);
            Assert.Equal(GamePlay.starCount, MainPage.Instance.adventure_starList_[level - 1]);
            Assert.Equal(GamePlay.starCount, new DatabaseHelperClass().ReadLevelInfo(level).Stars);
            Assert.True(new DatabaseHelperClass().ReadLevelInfo(level).Score >= GamePlay.levelScore);
            Assert.Equal(5 * GamePlay.starCount, MainPage.TotalCoins);
            game.OpenMap();
            Assert.Equal(level + 1, map.calculateLevel);
        }

        [Fact]
        public void SpendingTheLastMoveWithGoalsLeftOffersMovesWhoseCloseLosesTheLevel()
        {
            int level = LevelOf(1);
            Start(level, true);
            // With 60 coins the offer is BuyScreen; the last test spends the last move with 10
            // coins and no video and gets no offer at all.
            MainPage.TotalCoins = 60;
            GamePlay.moves = 1;
            // Cell (1, 0) is the lower half of a filler pair, so the tap is a real move and spends
            // the last one.
            Tap(1, 0);
            game.Until(() => game.Screens.CurrentScreen == BuyScreen.Instance);
            Assert.Equal(0, GamePlay.moves);
            game.Until(() => GameFixture.Field<TweenObject>(BuyScreen.Instance, "_tween").Location.Y == 0);
            // Closing the offer with texture 10 loses the level, charges no coins and leaves
            // LevelNumber where it was.
            TapTexture(map._textures[10], 370, 305);
            game.Until(() => game.Screens.CurrentScreen == GameSummary.Instance);
            Assert.False(GameSummary.isLevelComplete);
            Assert.Equal(60, MainPage.TotalCoins);
            Assert.Equal(level, MainPage.LevelNumber);
        }

        [Fact]
        public void ABoardWithNoMoveShowsTheBannerThenShufflesTheSameCubesIntoAMove()
        {
            // Started without Start, so the board is layout 5's own, which HasMove reports has
            // nothing to tap.
            MainPage.LevelNumber = GamePlay.levelNumber = LevelOf(5);
            LevelPage.camefromLevelPage = false;
            game.Screens.setCurrentScreen(play, false, false);
            string[] cubes = Pieces.OrderBy(p => p).ToArray();
            Assert.False(play.HasMove());
            // The noMoreMatchText banner shows while taps are blocked, then is_shuffling; after
            // settling there is a move again, and the sorted pieces before and after are equal, so
            // the shuffle only rearranged them.
            game.Until(() => Flag("noMoreMatchText"));
            Assert.False(play.canDetectTouch);
            game.Until(() => Flag("is_shuffling"));
            Settle();
            Assert.True(play.HasMove());
            Assert.Equal(cubes, Pieces.OrderBy(p => p));
        }

        [Fact]
        public void GroupsJoinThroughSidesAroundAHoleNotThroughItNorCorners()
        {
            // '.' is a hole that stays "None": (0, 0) and (0, 2) are 3s split by a hole, (2, 2)
            // meets the ring in rows 3-5 only at a corner, and the ring is eight 3s around a hole.
            Start(LevelOf(1), false,
                "3.3------",
                "---------",
                "--3------",
                "---333---",
                "---3.3---",
                "---333---");
            int moves = GamePlay.moves;
            // The two 3s across the hole don't join, so the tap is no move.
            Tap(0, 0);
            Assert.Equal(moves, GamePlay.moves);
            Assert.Equal("Move_Block3", play._matrix[0, 0]);

            // Eight cubes score 160 and make a bomb; the hole lies below the tapped (3, 4), yet
            // the bomb ends at (5, 4), so falling pieces pass holes.
            Tap(3, 4);
            Assert.Equal(8 * 20, GamePlay.levelScore);
            Settle();
            Assert.Equal("Move_Block3", play._matrix[2, 2]);
            Assert.Equal("None", play._matrix[4, 4]);
            Assert.Equal("Move_Bomb_Blast", play._matrix[5, 4]);
        }

        [Fact]
        public void GroupSizeDecidesTheSpecialAndTheRocketsDirection()
        {
            // Four 3s in row 0 clear without a special; five 4s down column 0 make a vertical
            // rocket, its direction following the group's line.
            Start(LevelOf(1), false, "4-3333---", "4--------", "4--------", "4--------", "4--------");
            Tap(0, 3);
            Settle();
            Assert.Empty(Specials);
            Tap(4, 0);
            Settle();
            Assert.Equal(new[] { "Move_Vertical_Blast" }, Specials);
        }

        [Fact]
        public void RocketClearsItsRowAndBombItsSquareClippedAtTheEdge()
        {
            // H at (3, 4) and B at (7, 0), the rest filler.
            Start(LevelOf(1), false, "", "", "", "----H", "", "", "", "B");
            string[,] before = (string[,])play._matrix.Clone();
            Tap(3, 4);
            Settle();
            // The rocket clears all nine cells of row 3 but scores 8 × 20, as the rocket itself
            // doesn't count; rows 0-2 then fall by one and a cube 6 drops on top.
            Assert.Equal(8 * 20, GamePlay.levelScore);
            for (int j = 0; j < 9; j++)
                for (int i = 0; i < 8; i++)
                    Assert.Equal(i == 0 ? "Move_Block6" : i <= 3 ? before[i - 1, j] : before[i, j], play._matrix[i, j]);

            before = (string[,])play._matrix.Clone();
            Tap(7, 0);
            Settle();
            // The bomb in the bottom-left corner clears rows 6-7 of columns 0-1, its 3 × 3 square
            // cut to 2 × 2: three cubes for 60 points, and those two columns fall by two.
            Assert.Equal(8 * 20 + 3 * 20, GamePlay.levelScore);
            for (int j = 0; j < 9; j++)
                for (int i = 0; i < 8; i++)
                    Assert.Equal(j > 1 ? before[i, j] : i < 2 ? "Move_Block6" : before[i - 2, j], play._matrix[i, j]);
        }

        [Fact]
        public void PiecesFallAndRefillButNotPastAFixedPiece()
        {
            // M at (2, 4) is the fixed piece; the pair at (6, 4) and (6, 5) is cleared.
            Start(LevelOf(1), false, "", "", "----M", "", "", "", "----33");
            string[,] before = (string[,])play._matrix.Clone();
            Tap(6, 5);
            Settle();
            // Column 5 falls by one and takes a 6; in column 4 only rows 4-6 take the cells above
            // them, M and the cells over it stay, and (3, 4) is left "Blank" instead of refilled.
            for (int i = 0; i < 8; i++)
            {
                Assert.Equal(i == 3 ? "Blank" : i < 3 || i == 7 ? before[i, 4] : before[i - 1, 4], play._matrix[i, 4]);
                Assert.Equal(i == 0 ? "Move_Block6" : i < 7 ? before[i - 1, 5] : before[i, 5], play._matrix[i, 5]);
            }
        }

        [Fact]
        public void APieceHitByARowAndAColumnOfAMergeCountsOnce()
        {
            // Seven 3s surround H at (4, 4) and B at (4, 5), and all nine cells of rows 3-5,
            // columns 3-5 carry bubbles.
            Start(LevelOf(1), false, "", "", "", "---333", "---3HB", "---333");
            // A Bubble goal of 20 takes the second target's place so cleared bubbles can be
            // counted.
            play._list_of_target[1] = new Target("Bubble", 20, 1);
            Goals(20, 20);
            for (int i = 3; i < 6; i++)
                for (int j = 3; j < 6; j++)
                    play._Bubble_matrix[i, j] = true;
            Tap(4, 4);
            Settle();
            // Cube 3 goal: 20 - 7 = 13; bubble goal: 20 - 9 = 11, each bubbled cell counted once
            // though a row and a column both cross it; display counts match once settled.
            Assert.Equal(new[] { 13, 13, 11, 11 }, play._list_of_target.SelectMany(t => new[] { t.count, t._level_display_count }));
            // Score: rows 3-5 (27 cells) and columns 3-5 (24 cells), less the 9 cells they share
            // and the 2 specials, is 40 cubes at 20 each.
            Assert.Equal((27 + 24 - 9 - 2) * 20, GamePlay.levelScore);
        }

        [Fact]
        public void EachStarIsEarnedOnceAndTheFirstSlowsTheBar()
        {
            Start(LevelOf(1), false);
            int[] stars = GameFixture.Field<int[]>(play, "starImage");
            float step = GamePlay.stepSize;
            // 20 short of first_star earns nothing; the next 20 earns the first star, turning
            // starImage[0] to 0 and cutting stepSize to 0.3 of its value.
            play.AddScore((int)play.first_star - 20);
            Assert.Equal(new[] { 1, 1, 1 }, stars);
            play.AddScore(20);
            Assert.Equal(new[] { 0, 1, 1 }, stars);
            Assert.Equal(0.3f * step, GamePlay.stepSize);
            // More score adds no second animation for the same star and doesn't cut stepSize
            // again.
            play.AddScore(20);
            Assert.Single(play._star_anim);
            Assert.Equal(0.3f * step, GamePlay.stepSize);
            // Two very large additions earn the other two stars, for three animations in all.
            play.AddScore(100000);
            play.AddScore(100000);
            Assert.Equal(new[] { 0, 0, 0 }, stars);
            Assert.Equal(3, play._star_anim.Count);
        }

        [Fact]
        public void TheLastMoveMeetingTheGoalsWinsOtherwiseTheOfferHangsOnCoinsAndVideo()
        {
            // The next layout-1 level after the one LevelOf(1) gives, so the win here is on a
            // different level from the other tests that start LevelOf(1).
            int level = LevelOf(1, LevelOf(1));
            Start(level, false, "33");
            MainPage.TotalCoins = 60;
            Goals(2, 0);
            // Meeting the goals with the last move wins even though moves reach zero.
            GamePlay.moves = 1;
            Tap(0, 0);
            game.Until(() => game.Screens.CurrentScreen == GameSummary.Instance);
            Assert.True(GameSummary.isLevelComplete);

            string fill = Environment.GetEnvironmentVariable("ADS_NO_FILL");
            try
            {
                // With ADS_NO_FILL set to "1", a rewarded-video request leaves no video available
                // two frames later.
                Environment.SetEnvironmentVariable("ADS_NO_FILL", "1");
                Activity1.free_coins = true;
                game.Screens.ShowRewardedVideo();
                game.Frames(2);
                Assert.False(game.Screens.Is_Any_Vidoe_Ad_Available());
                // Ten coins and no video: spending the last move with goals left skips every offer
                // and goes to the loss summary.
                Start(level, false);
                MainPage.TotalCoins = 10;
                GamePlay.moves = 1;
                Tap(1, 0);
                game.Until(() => game.Screens.CurrentScreen == GameSummary.Instance);
                Assert.False(GameSummary.isLevelComplete);
            }
            finally
            {
                // Restores the variable, removing it if it was unset, allows reward-video loading
                // again and gives two frames for that to take effect.
                Environment.SetEnvironmentVariable("ADS_NO_FILL", fill);
                ScreenManager.can_load_reward_video = true;
                game.Frames(2);
            }
        }
    }
}
