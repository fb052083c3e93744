/*
 * Drives the level map in the running game: the newest level is written to the database, the map
 * is opened through MainPage's play button, and its episode, node, marker, buttons and boosters
 * are checked. MapAt can wait for the marker to walk in and open its level panel, then closes that
 * panel with back so each test starts from a plain map. Private map fields are read and private
 * methods called through the fixture's reflection helpers.
 */
using System;
using System.IO;
using System.Linq;
using DBHelper;
using Microsoft.Xna.Framework;
using Shared;
using Xunit;

namespace Toy_Blast.Tests
{
    [Collection("game")]
    public class LevelMapTests
    {
        private readonly GameFixture game;
        private LevelPage map { get { return LevelPage.Instance; } }

        public LevelMapTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>The map with the newest level saved, the panel its marker opened closed.</summary>
        private void MapAt(int newestLevel, bool marker = true)
        {
            // Only the newest level changes here; the coin total is written back as it is.
            MainPage.UpdateDatabaseInfo(0, newestLevel, 1, MainPage.TotalCoins);
            game.OpenMap(marker);
            if (marker)
            {
                map.onBackKey();
            }
        }

        /// <summary>
        /// Private field, read by reflection on each use.
        /// </summary>
        private int Episode { get { return GameFixture.Field<int>(map, "current_episode"); } }

        [Fact]
        public void PlayButtonOpensTheMapOnTheNewestLevelWithItsPanel()
        {
            MapAt(3);
            // Level 3 lies in episode 1 at node 3, with the marker shown (transparency 1) and the
            // panel's level set to 3.
            Assert.Equal(1, Episode);
            Assert.Equal(3, LevelPage.actualLevel);
            Assert.Equal(1f, GameFixture.Field<float>(map, "icon_transparency"));
            Assert.Equal(3, map.calculateLevel);
        }

        [Fact]
        public void ProgressSavedInTheDatabaseIsLoadedAtStart()
        {
            // Level 2 saved with 3 stars shows in the star list at index 1; newest level 30 is
            // episode 2, node 5.
            new DatabaseHelperClass().UpdateLevelInfo(2, 500, 3);
            MapAt(30);
            Assert.Equal(2, Episode);
            Assert.Equal(5, LevelPage.actualLevel);
            Assert.Equal(30, MainPage.LevelNumber);
            Assert.Equal(3, MainPage.Instance.adventure_starList_[1]);
        }

        [Fact]
        public void EpisodeArrowsStayWithinTheMapAndHideTheMarkerElsewhere()
        {
            MapAt(1);
            // x 50 and x 430 at y 750 are the left and right episode arrows; left at episode 1
            // stays put.
            game.Tap(240 - 190, 750);
            Assert.Equal(1, Episode);
            // Kept to check that moving to episode 2 disposes the first episode's background.
            Microsoft.Xna.Framework.Graphics.Texture2D firstBackground = GameFixture.Field<Microsoft.Xna.Framework.Graphics.Texture2D>(map, "_backGround");
            game.Tap(240 + 190, 750);
            Assert.Equal(2, Episode);
            Assert.True(firstBackground.IsDisposed);
            // Newest level 1 is not in episode 2, so its marker is hidden there (0) and shown
            // again back in episode 1.
            Assert.Equal(0f, GameFixture.Field<float>(map, "icon_transparency"));
            game.Tap(240 - 190, 750);
            Assert.Equal(1, Episode);
            Assert.Equal(1f, GameFixture.Field<float>(map, "icon_transparency"));
        }

        [Fact]
        public void BackClosesThePanelFirstThenReturnsToMainPage()
        {
            MapAt(1);
            // Opens level 1's panel through the private method; the first back only closes it, the
            // second leaves the map.
            GameFixture.Call(map, "Call_Play_Screen", 1);
            map.onBackKey();
            Assert.False(map.isPlayScreen);
            Assert.Same(map, game.Screens.CurrentScreen);
            map.onBackKey();
            Assert.Same(MainPage.Instance, game.Screens.CurrentScreen);
        }

        [Fact]
        public void ReviewButtonOpensTheStorePage()
        {
            MapAt(1);
            StringWriter output = new StringWriter();
            TextWriter before = Console.Out;
            // Output is captured and restored in finally, so later tests write to the real console
            // even if the tap throws; the review tap must print a view intent for a store page.
            Console.SetOut(output);
            try
            {
                game.Tap(40, 60);
            }
            finally
            {
                Console.SetOut(before);
            }
            Assert.Contains("android.intent.action.VIEW market://details?id=", output.ToString());
        }

        [Fact]
        public void FreeCoinsVideoPaysCoinsThatAreSaved()
        {
            MapAt(1);
            Assert.True(game.Screens.Is_Any_Vidoe_Ad_Available());
            int coins = MainPage.TotalCoins;
            // The coin button at (410, 50) plays the video: coins rise by FREE_COINS and are saved
            // at index 2 of record 5; waiting until a video is available again leaves one ready
            // for later tests.
            game.Tap(480 - 70, 50);
            Assert.Equal(coins + Activity1.FREE_COINS, MainPage.TotalCoins);
            Assert.Equal((coins + Activity1.FREE_COINS).ToString(), new DatabaseHelperClass().ReadPowerInfo(5, 2));
            game.Until(() => game.Screens.Is_Any_Vidoe_Ad_Available());
        }

        /// <summary>
        /// Levels 1155 and 1200 both land on episode 56, node 18; 1155 is opened with the marker,
        /// which shows, and 1200 without it, so the marker stays hidden.
        /// </summary>
        [Theory]
        [InlineData(1155, 56, 18, true)]
        [InlineData(1200, 56, 18, false)]
        public void NewestLevelMapsToItsEpisodeAndNode(int level, int episode, int node, bool marker)
        {
            MapAt(level, marker);
            Assert.Equal(episode, Episode);
            Assert.Equal(node, LevelPage.actualLevel);
            Assert.Equal(marker ? 1f : 0f, GameFixture.Field<float>(map, "icon_transparency"));
        }

        [Fact]
        public void LevelsFortyFiftySixtyUnlockOneMapBoosterOnce()
        {
            MapAt(50);
            // Newest level 50 gives map booster 1, active with count 1 and saved as "1" at index 3
            // of record 4; opening the map at 50 again does not give it a second time.
            Assert.True(map.is_active_power[1]);
            Assert.Equal(1, map._power_count[1]);
            Assert.Equal("1", new DatabaseHelperClass().ReadPowerInfo(4, 3));
            MainPage.UpdateDatabaseInfo(1, 0, 3, MainPage.TotalCoins);
            MapAt(50);
            Assert.Equal(0, map._power_count[1]);
        }
    }
}
