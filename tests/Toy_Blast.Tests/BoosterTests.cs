/*
 * Drives the five booster slots of a level in the running game through taps, as a player would,
 * and checks the board, score, moves and saved booster counts afterwards. Start sets the static
 * level and booster counts, switches to the play screen and runs frames until it takes touches.
 * Use then selects a slot, snapshots the board, moves and score, and taps a cell, and Used waits
 * for the board to settle and checks against that snapshot. Drops fills every column's refill
 * queue with a single piece so the cells that fall in are known. All tests share one game, so each
 * sets the state it relies on.
 */
using System.Collections.Generic;
using System.Linq;
using DBHelper;
using Shared;
using Xunit;

namespace Toy_Blast.Tests
{
    [Collection("game")]
    public class BoosterTests
    {
        private readonly GameFixture game;
        private GamePlay play { get { return GamePlay.Instance; } }
        /// <summary>
        /// Snapshot taken by Use just before the cell is tapped; Used and the tests compare against
        /// it.
        /// </summary>
        private string[,] before;
        private int moves, score;

        public BoosterTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>Plays level (17 replays the hammer's plain layout, no tutorial) with newest unlocked.</summary>
        private void Start(int level, int newest, int count)
        {
            MainPage.LevelNumber = newest;
            GamePlay.levelNumber = level;
            LevelPage.camefromLevelPage = false;
            // Every one of the five slots gets the same count, e.g. 2 in the hammer test so that
            // one is left after use.
            for (int i = 0; i < 5; i++)
            {
                MainPage._power_count[i] = count;
            }
            // The wait after the switch keeps taps from arriving before the screen accepts
            // touches.
            game.Screens.setCurrentScreen(play, false, false);
            game.Until(() => play.canDetectTouch);
        }

        private void TapSlot(int slot)
        {
            // Slots sit 77 pixels apart on the row at y 705: slot 0 at x 88, slot 3 at 88 + 231 =
            // 319.
            game.Tap(88 + 77 * slot, 705);
        }

        private void TapCell(int row, int col)
        {
            game.Tap(play.CellCenter(row, col).X, play.CellCenter(row, col).Y);
        }

        /// <summary>Picks the booster, notes the board, uses it on the cell.</summary>
        private void Use(int slot, int row, int col)
        {
            TapSlot(slot);
            // Cloned rather than referenced, so later changes to the board cannot reach the
            // snapshot.
            before = (string[,])play._matrix.Clone();
            moves = GamePlay.moves;
            score = GamePlay.levelScore;
            TapCell(row, col);
        }

        /// <summary>The board settled, no move spent, one booster fewer, saved.</summary>
        private void Used(int slot, int left)
        {
            game.Until(() => play.canDetectTouch);
            // A booster use must not cost a move; the count left is checked both in memory and in
            // the database, read by a fresh helper at index 2 of the slot's record.
            Assert.Equal(moves, GamePlay.moves);
            Assert.Equal(left, MainPage._power_count[slot]);
            Assert.Equal(left.ToString(), new DatabaseHelperClass().ReadPowerInfo(slot, 2));
        }

        private void Drops(char piece)
        {
            for (int j = 0; j < play.cols; j++)
            {
                // Each column's queue holds rows copies of the piece, enough to refill a whole
                // column; '1' gives Move_Block1 cubes.
                play.drops[j] = new Queue<char>(new string(piece, play.rows));
            }
        }

        [Fact]
        public void HammerClearsThePickedCube()
        {
            Start(17, 17, 2);
            Drops('1');
            Use(0, 4, 4);
            Used(0, 1);
            // Cubes above the hit one fall a row, so rows 0 to 3 move to rows 1 to 4, the freed
            // top cell takes Move_Block1 from the drops, and the single cube scores 20.
            for (int r = 1; r <= 4; r++)
            {
                Assert.Equal(before[r - 1, 4], play._matrix[r, 4]);
            }
            Assert.Equal("Move_Block1", play._matrix[0, 4]);
            Assert.Equal(score + 20, GamePlay.levelScore);
        }

        [Fact]
        public void RowCleanerClearsTheRow()
        {
            Start(17, 17, 1);
            Use(1, 3, 0);
            Used(1, 0);
            // Row 3 is cleared: row 2 falls into it, row 4 below is untouched, and each of the
            // cols cubes scores 20.
            for (int j = 0; j < play.cols; j++)
            {
                Assert.Equal(before[2, j], play._matrix[3, j]);
                Assert.Equal(before[4, j], play._matrix[4, j]);
            }
            Assert.Equal(score + 20 * play.cols, GamePlay.levelScore);
        }

        [Fact]
        public void ColumnCleanerClearsTheColumn()
        {
            Start(17, 17, 1);
            Drops('2');
            Use(2, 6, 4);
            Used(2, 0);
            // The whole of column 4 is cleared, so every cell refills from the drops with
            // Move_Block2, while column 3 beside it stays as it was.
            for (int r = 0; r < play.rows; r++)
            {
                Assert.Equal("Move_Block2", play._matrix[r, 4]);
                Assert.Equal(before[r, 3], play._matrix[r, 3]);
            }
            Assert.Equal(score + 20 * play.rows, GamePlay.levelScore);
        }

        [Fact]
        public void ColourCrystalClearsEveryCubeOfItsColour()
        {
            Start(17, 17, 1);
            // A colour-3 cube is placed at the picked cell and all colour-3 cubes are counted;
            // drops of '2' keep refills from bringing colour 3 back, so none may remain and the
            // score rises by 20 per counted cube.
            play._matrix[2, 2] = "Move_Block3";
            int count = 0;
            foreach (string piece in play._matrix)
            {
                count += piece == "Move_Block3" ? 1 : 0;
            }
            Drops('2');
            Use(3, 2, 2);
            // Checked before Used, while the first blast is still running as the ring tool.
            Assert.True(play._list_of_color_blast[0].is_ring_tool);
            Used(3, 0);
            Assert.DoesNotContain("Move_Block3", play._matrix.Cast<string>());
            Assert.Equal(score + 20 * count, GamePlay.levelScore);
        }

        /// <summary>The changer waits for a colour from the row of choices under the board.</summary>
        private void Choose(int colour)
        {
            // Choices are centred on x 240, 60 apart, at y 580: with five colours, colour 4 is at
            // 240 + (3 − 2) × 60 = 300.
            game.Tap(240 + (colour - 1 - (play.colors - 1) / 2f) * 60, 580);
        }

        [Fact]
        public void ColourChangerTurnsThePickedColourIntoTheChosenOne()
        {
            Start(17, 17, 1);
            play._matrix[2, 2] = "Move_Block3";
            Use(4, 2, 2);
            // change_row holds the picked row, 2, while the changer waits for a colour.
            Assert.Equal(2, play.change_row);
            Choose(4);
            Used(4, 0);
            for (int r = 0; r < play.rows; r++)
            {
                for (int j = 0; j < play.cols; j++)
                {
                    // Every colour-3 cube, not only the picked one, becomes colour 4, and no score
                    // is given.
                    Assert.Equal(before[r, j] == "Move_Block3" ? "Move_Block4" : before[r, j], play._matrix[r, j]);
                }
            }
            Assert.Equal(score, GamePlay.levelScore);
        }

        [Fact]
        public void ColourChangerGivenTheCubesOwnColourChangesNothing()
        {
            Start(17, 17, 1);
            play._matrix[2, 2] = "Move_Block3";
            Use(4, 2, 2);
            Choose(3);
            // Choosing the cube's own colour leaves the board untouched and drops the wait
            // (change_row −1), while the changer stays selected and none is spent.
            Assert.Equal(before, play._matrix);
            Assert.Equal(-1, play.change_row);
            Assert.Equal(4, play.power_selected);
            Assert.Equal(1, MainPage._power_count[4]);
        }

        [Fact]
        public void SlotIsLockedUntilTheLevelThatIntroducesIt()
        {
            // Newest level 8 introduced the row cleaner; the column cleaner comes at level 9.
            Start(2, 8, 1);
            TapSlot(2);
            // Slot 2 stays unselected (−1), while slot 1, already introduced, becomes selected.
            Assert.Equal(-1, play.power_selected);
            TapSlot(1);
            Assert.Equal(1, play.power_selected);
        }

        [Fact]
        public void SlotWithNoneLeftOffersOneForCoins()
        {
            // With no boosters and 60 coins, tapping the empty slot opens the buy screen for it;
            // the tap at (240, 535) buys one for 50, leaving 10, saves count 1 and returns to
            // play, where the slot now selects.
            Start(17, 17, 0);
            MainPage.TotalCoins = 60;
            TapSlot(3);
            Assert.Same(PowerAddScreen.Instance, game.Screens.CurrentScreen);
            Assert.Equal(3, PowerAddScreen.Instance._selected_power);
            game.Tap(240, 535);
            Assert.Same(play, game.Screens.CurrentScreen);
            Assert.Equal(10, MainPage.TotalCoins);
            Assert.Equal("1", new DatabaseHelperClass().ReadPowerInfo(3, 2));
            TapSlot(3);
            Assert.Equal(3, play.power_selected);
        }
    }
}
