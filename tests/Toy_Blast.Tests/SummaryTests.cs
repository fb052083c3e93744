/*
 * Plays the end of a level through the game's screens: StartLevel opens a level with a chosen coin
 * total and waits for taps, EndLevel forces the goals or moves and runs GamePlay's private
 * MatrixUpdate once, and each test then taps screen points and checks the current screen, coins
 * and saved values. The coin total picks the offer after a loss: 120 or 60 lead to BuyScreen, 0 to
 * RewardVideoPopUp. Output captures console writes, which is how the interstitial, share and
 * store-link calls are seen.
 */
using System;
using System.IO;
using DBHelper;
using Microsoft.Xna.Framework;
using Shared;
using Toy_Blast.Code_Files;
using TweenAccesors;
using Xunit;

namespace Toy_Blast.Tests
{
    /// <summary>
    /// The end of a level: the win and loss screens, the extra-moves offers and the rate pop-up.
    /// </summary>
    [Collection("game")]
    public class SummaryTests
    {
        private readonly GameFixture game;
        private GamePlay play { get { return GamePlay.Instance; } }

        public SummaryTests(GameFixture game)
        {
            this.game = game;
        }

        private void StartLevel(int level, int coins)
        {
            MainPage.TotalCoins = coins;
            MainPage.LevelNumber = level;
            GamePlay.levelNumber = level;
            LevelPage.Instance.isPlayScreen = false;
            game.Screens.setCurrentScreen(play, false, false);
            game.Until(() => play.canDetectTouch);
        }

        /// <summary>The goals met (or the moves spent), then the settled board's check decides.</summary>
        private void EndLevel(bool goalsMet)
        {
            foreach (Target target in play._list_of_target)
            {
                // Only a win zeroes the counts; a loss leaves the goals as they are and only
                // empties the moves.
                if (goalsMet)
                {
                    target.count = target._level_display_count = 0;
                }
            }
            // One move is left on a win and none on a loss, the state MatrixUpdate then judges.
            GamePlay.moves = goalsMet ? 1 : 0;
            // MatrixUpdate is called directly through reflection with an empty GameTime, so the
            // end check runs without any tap.
            GameFixture.Call(play, "MatrixUpdate", new GameTime());
        }

        private string Output(Action action)
        {
            StringWriter output = new StringWriter();
            TextWriter before = Console.Out;
            // Console.Out is swapped for a StringWriter while action runs and put back in finally,
            // even when action throws.
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(before);
            }
            return output.ToString();
        }

        private void WinAndSettle(int level)
        {
            StartLevel(level, 10);
            EndLevel(true);
            // The summary gets a wait limit of 1200; the coin checks also need its slide finished
            // at X = 0.
            game.Until(() => game.Screens.CurrentScreen == GameSummary.Instance, 1200);
            game.Until(() => GameFixture.Field<TweenObject>(GameSummary.Instance, "_tweenObject").Location.X == 0);
        }

        private void LoseToOffer(int level, int coins)
        {
            StartLevel(level, coins);
            EndLevel(false);
        }

        [Fact]
        public void WinScreenCountsTheCoinsInAndSavesTheTotal()
        {
            string shown = Output(() => WinAndSettle(7));
            // The win shows an interstitial, seen only in the console output.
            Assert.Contains("Interstitial shown", shown);
            Assert.True(GameSummary.isLevelComplete);
            int total = MainPage.TotalCoins;
            Assert.True(GameSummary.coin_given > 0);
            // coinCount starts at the old total and climbs by coin_given as _coins empties; with
            // 10 coins and, say, 15 given it shows 10, then 25 once _coins is empty, the total
            // also saved as ReadPowerInfo(5, 2).
            Assert.Equal(10 + GameSummary.coin_given, total);
            Assert.Equal(total - GameSummary.coin_given, GameFixture.Field<int>(GameSummary.Instance, "coinCount"));
            Assert.Equal(GamePlay.levelScore, GameFixture.Field<int>(GameSummary.Instance, "best_score"));
            game.Until(() => GameFixture.Field<System.Collections.IList>(GameSummary.Instance, "_coins").Count == 0);
            Assert.Equal(total, GameFixture.Field<int>(GameSummary.Instance, "coinCount"));
            Assert.Equal(total.ToString(), new DatabaseHelperClass().ReadPowerInfo(5, 2));
        }

        [Fact]
        public void WinScreenButtonsGoHomeShareAndToTheNextLevel()
        {
            WinAndSettle(8);
            // Share writes a link to the console and stays on the summary.
            Assert.Contains("Share: https://", Output(() => game.Tap(242, 572)));
            Assert.Same(GameSummary.Instance, game.Screens.CurrentScreen);
            // Next goes to the map with level 9 current and its play panel open.
            game.Tap(342, 572);
            game.Until(() => game.Screens.CurrentScreen == LevelPage.Instance);
            Assert.Equal(9, MainPage.LevelNumber);
            game.Until(() => LevelPage.Instance.isPlayScreen && LevelPage.Instance.calculateLevel == 9);

            WinAndSettle(8);
            // Home goes to MainPage.
            game.Tap(142, 572);
            game.Until(() => game.Screens.CurrentScreen == MainPage.Instance);
        }

        [Fact]
        public void RatePopUpShowsAfterEveryFiftiethLevelOnlyUntilRated()
        {
            // A 0 in settingArray[2] means not rated yet; the store-link tap below sets it to 1.
            MainPage.settingArray[2] = 0;
            // Level 49 is no multiple of 50, so Next goes straight to the map.
            WinAndSettle(49);
            game.Tap(342, 572);
            game.Until(() => game.Screens.CurrentScreen == LevelPage.Instance);

            WinAndSettle(50);
            game.Tap(342, 572);
            game.Until(() => game.Screens.CurrentScreen == RatePopUp.Instance);
            game.Until(() => GameFixture.Field<bool>(RatePopUp.Instance, "can_touch_detect"));
            // This tap leaves the pop-up without rating, so settingArray[2] stays 0 and the next
            // win at 50 shows it again.
            game.Tap(240, 555);
            Assert.Same(LevelPage.Instance, game.Screens.CurrentScreen);

            WinAndSettle(50);
            game.Tap(342, 572);
            game.Until(() => GameFixture.Field<bool>(RatePopUp.Instance, "can_touch_detect") && game.Screens.CurrentScreen == RatePopUp.Instance);
            // The rate tap opens the store link and records the rating, after which level 100
            // shows no pop-up even five frames on.
            Assert.Contains("market://details?id=", Output(() => game.Tap(240, 480)));
            Assert.Same(LevelPage.Instance, game.Screens.CurrentScreen);
            Assert.Equal(1, MainPage.settingArray[2]);

            WinAndSettle(100);
            game.Tap(342, 572);
            game.Until(() => game.Screens.CurrentScreen == LevelPage.Instance);
            game.Frames(5);
            Assert.Same(LevelPage.Instance, game.Screens.CurrentScreen);
        }

        [Fact]
        public void BuyScreenContinueGivesFiveMovesForFiftyCoins()
        {
            LoseToOffer(9, 120);
            Assert.Same(BuyScreen.Instance, game.Screens.CurrentScreen);
            game.Until(() => GameFixture.Field<TweenObject>(BuyScreen.Instance, "_tween").Location.Y == 0);
            // Continue takes 50 of the 120 coins for 5 moves, saving the new total at once; three
            // frames later play is still current and takes taps.
            game.Tap(240, 545);
            Assert.Equal(5, GamePlay.moves);
            Assert.Equal(70, MainPage.TotalCoins);
            Assert.Equal("70", new DatabaseHelperClass().ReadPowerInfo(5, 2));
            Assert.Same(play, game.Screens.CurrentScreen);
            game.Frames(3);
            Assert.Same(play, game.Screens.CurrentScreen);
            Assert.True(play.canDetectTouch);
        }

        [Fact]
        public void BuyScreenVideoGivesFiveMoves()
        {
            LoseToOffer(9, 60);
            game.Until(() => GameFixture.Field<TweenObject>(BuyScreen.Instance, "_tween").Location.Y == 0);
            // With 60 coins the video button gives 5 moves and leaves the coins alone.
            game.Tap(240, 625);
            Assert.Equal(5, GamePlay.moves);
            Assert.Equal(60, MainPage.TotalCoins);
            Assert.Same(play, game.Screens.CurrentScreen);
        }

        [Fact]
        public void RewardVideoPopUpGivesMovesOrLeadsToTheLossScreenWhoseRetryRestarts()
        {
            LoseToOffer(10, 0);
            Assert.Same(RewardVideoPopUp.Instance, game.Screens.CurrentScreen);
            // With no coins the offer is the video pop-up, and accepting gives 5 moves.
            game.Tap(240, 500);
            Assert.Equal(5, GamePlay.moves);
            Assert.Same(play, game.Screens.CurrentScreen);

            // A second loss brings the pop-up again; declining it gives the loss summary.
            EndLevel(false);
            Assert.Same(RewardVideoPopUp.Instance, game.Screens.CurrentScreen);
            game.Tap(395, 335);
            Assert.Same(GameSummary.Instance, game.Screens.CurrentScreen);
            Assert.False(GameSummary.isLevelComplete);
            game.Until(() => GameFixture.Field<TweenObject>(GameSummary.Instance, "_tweenObject").Location.X == 0);
            // The goal is zeroed by hand so the retry's fresh goals can be told from the old
            // state.
            play._list_of_target[0].count = 0;
            game.Tap(312, 587);
            game.Until(() => game.Screens.CurrentScreen == play);
            Assert.Equal(10, GamePlay.levelNumber);
            Assert.True(GamePlay.moves > 5);
            Assert.True(play._list_of_target[0].count > 0);
        }

        [Fact]
        public void LossScreenHomeLeadsToMainPage()
        {
            LoseToOffer(11, 0);
            game.Tap(395, 335);
            game.Until(() => GameFixture.Field<TweenObject>(GameSummary.Instance, "_tweenObject").Location.X == 0);
            game.Tap(162, 587);
            game.Until(() => GameFixture.Field<TweenObject>(GameSummary.Instance, "_tweenObject").Location.X != 0);
            // A configuration update that arrives while the summary slides out must not stop the
            // move to MainPage.
            GameSummary.Instance.UpdateConfiguration(); // what a turn of the device runs mid-slide
            game.Until(() => game.Screens.CurrentScreen == MainPage.Instance);
        }

        [Fact]
        public void PlayScreenVideoButtonPaysFreeCoins()
        {
            StartLevel(12, 0);
            // Tapping this point on the play screen adds Activity1.FREE_COINS to zero coins and
            // stays on the level.
            game.Tap(433, 172);
            Assert.Equal(Activity1.FREE_COINS, MainPage.TotalCoins);
            Assert.Same(play, game.Screens.CurrentScreen);
        }
    }
}
