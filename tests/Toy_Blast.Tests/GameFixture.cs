using System;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Shared;
using Toy_Blast;
using Xunit;

namespace Toy_Blast.Tests
{
    /// <summary>
    /// Starts the real game once, as the launcher does, with its database in a fresh HOME, and
    /// runs it frame by frame, one fixed-step update a frame whatever the wall clock did (no
    /// catch-up, no sleep while the window is inactive); taps go in as touches on the game
    /// window's touch panel.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        internal Game1 Game;
        internal ScreenManager Screens;
        private int touch_id = 100;

        public GameFixture()
        {
            string home = Path.Combine(Path.GetTempPath(), "toy-blast-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
            Environment.SetEnvironmentVariable("ALSOFT_DRIVERS", "null");
            Activity1 activity = new Activity1();
            Activity1._instance = activity;
            Game = new Game1(activity);
            activity.SetContentView(Game);
            Screens = Game.screenManager;
            Game.MaxElapsedTime = Game.TargetElapsedTime;
            Game.InactiveSleepTime = TimeSpan.Zero;
            Game.RunOneFrame();
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Game.RunOneFrame();
            }
        }

        /// <summary>Runs frames until the condition holds, failing after a limit.</summary>
        public void Until(Func<bool> condition, int limit = 600)
        {
            for (int i = 0; i < limit && !condition(); i++)
            {
                Game.RunOneFrame();
            }
            Assert.True(condition(), "the game did not reach the expected state");
        }

        public void Tap(float x, float y)
        {
            object state = typeof(GameWindow).GetField("TouchPanelState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Game.Window);
            MethodInfo add = state.GetType().GetMethod("AddEvent", BindingFlags.Instance | BindingFlags.NonPublic,
                new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2) });
            touch_id++;
            add.Invoke(state, new object[] { touch_id, TouchLocationState.Pressed, new Vector2(x, y) });
            Frames(2);
            add.Invoke(state, new object[] { touch_id, TouchLocationState.Released, new Vector2(x, y) });
            Frames(2);
        }

        /// <summary>
        /// From MainPage through its play button to the map of the newest level saved; with a
        /// marker, until the marker has walked in and opened that level's panel. A panel left open
        /// by an earlier test is closed first, or the wait would hold at once and the new panel
        /// open later over the test.
        /// </summary>
        public void OpenMap(bool marker = true)
        {
            LevelPage map = LevelPage.Instance;
            map.isPlayScreen = false;
            MainPage.Instance.Initialize();
            Screens.setCurrentScreen(MainPage.Instance, false, false);
            Tap(240, 400);
            Assert.Same(map, Screens.CurrentScreen);
            if (marker)
            {
                Until(() => map.isPlayScreen && !Field<bool>(map, "is_first_time"));
            }
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        public static object Call(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args);
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }

    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
