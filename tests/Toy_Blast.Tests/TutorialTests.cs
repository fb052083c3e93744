/*
 * Follows the in-game help steps on levels 1 and 7, reading the shown step from GamePlay's private
 * is_help and helpTextNumber fields and tapping cells or the step's Continue button, whose point
 * Continue works out from the help box's private position and scale.
 */
using Shared;
using Xunit;

namespace Toy_Blast.Tests
{
    [Collection("game")]
    public class TutorialTests
    {
        private readonly GameFixture game;
        private GamePlay play { get { return GamePlay.Instance; } }

        public TutorialTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>The step shown, 0 while none shows.</summary>
        private int Step
        {
            get { return GameFixture.Field<bool>(play, "is_help") ? GameFixture.Field<int>(play, "helpTextNumber") : 0; }
        }

        private void Start(int level)
        {
            MainPage.LevelNumber = GamePlay.levelNumber = level;
            LevelPage.camefromLevelPage = false;
            game.Screens.setCurrentScreen(play, false, false);
        }

        private void TapCell(int row, int col)
        {
            game.Tap(play.CellCenter(row, col).X, play.CellCenter(row, col).Y);
        }

        /// <summary>Taps the Continue button hanging under the step's box.</summary>
        private void Continue()
        {
            float scale = GameFixture.Field<float>(play, "help_box_scale");
            // The point is xHelp plus the scaled width of SpriteArray[5] less half the width of
            // _assets[25], and yHelp plus the scaled height: the box's bottom-right corner moved
            // left by half the button's width.
            game.Tap(GameFixture.Field<int>(play, "xHelp") + (int)(play.SpriteArray[5].Width * scale) - play._assets[25].Width / 2,
                GameFixture.Field<int>(play, "yHelp") + (int)(play.SpriteArray[5].Height * scale));
            Assert.Equal(0, Step);
        }

        [Fact]
        public void LevelOneShowsItsStepsOneMoveAtATime()
        {
            Start(1);
            game.Frames(1);
            // The first frame shows the goal alert and no step; step 1 appears only once taps are
            // taken.
            Assert.True(GameFixture.Field<bool>(play, "is_goal_alert"));
            Assert.Equal(0, Step);
            game.Until(() => play.canDetectTouch);
            Assert.False(GameFixture.Field<bool>(play, "is_goal_alert"));
            Assert.Equal(1, Step);
            // While a step shows, a cell tap spends no move; after Continue the same tap spends
            // one, and step 3 follows once the board takes taps again.
            TapCell(1, 5);
            Assert.Equal(20, GamePlay.moves);
            Continue();
            TapCell(1, 5);
            Assert.Equal(19, GamePlay.moves);
            Assert.Equal(0, Step);
            game.Until(() => play.canDetectTouch);
            Assert.Equal(3, Step);
        }

        [Fact]
        public void HammerStepsShowOnTheLevelThatIntroducesIt()
        {
            // Booster 0's in-memory stock is zeroed, yet step 11 finds "1" saved for it, and after
            // it is used on (4, 4) both read 0.
            MainPage._power_count[0] = 0;
            Start(7);
            game.Until(() => Step == 11);
            Assert.Equal("1", new DBHelper.DatabaseHelperClass().ReadPowerInfo(0, 2));
            Continue();
            game.Tap(88, 705);
            Assert.Equal(12, Step);
            Continue();
            TapCell(4, 4);
            game.Until(() => play.canDetectTouch);
            Assert.Equal(0, Step);
            Assert.Equal(0, MainPage._power_count[0]);
            Assert.Equal("0", new DBHelper.DatabaseHelperClass().ReadPowerInfo(0, 2));
        }
    }
}
