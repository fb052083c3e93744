/*
 * The title screen and the loader of saved progress. Initialize reads every saved record back into
 * static fields and into the level map's booster arrays, and uses a default wherever nothing has
 * been saved yet. The ScreenManager calls it before any screen's LoadContent. Update waits for a
 * tap on the centred play button and then switches to the level map. Draw paints the background,
 * the button and its label.
 */
using System;
using DBHelper;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using MonoGame.Extended.BitmapFonts;

namespace Shared
{
    /// <summary>
    /// The first screen. It loads the saved progress at start; its play button opens the map.
    /// </summary>
    internal sealed class MainPage : GameScreen
    {
        /// <summary>
        /// Read back from record Id 100, or 1 when nothing is saved there.
        /// </summary>
        public static int LevelNumber = 1;
        public static int TotalCoins;
        public static Random ran = new Random();
        /// <summary>
        /// In-play booster counts, records 200 to 204.
        /// </summary>
        public static int[] _power_count = new int[5];
        /// <summary>
        /// Filled from records 110 to 112.
        /// </summary>
        public static int[] settingArray = new int[3];

        /// <summary>
        /// Stars per level at index level - 1, so it holds levels 1 to 1155.
        /// </summary>
        public int[] adventure_starList_ = new int[1155];
        public Texture2D button;
        public Texture2D[] _fb_buttons = new Texture2D[2];
        private Texture2D _background;

        private static MainPage mainPage;
        public static MainPage Instance
        {
            get
            {
                if (mainPage == null)
                {
                    mainPage = new MainPage();
                }
                return mainPage;
            }
        }

        private MainPage()
        {
            myGestureType = GestureType.Tap;
        }

        /// <summary>
        /// Saves one record: see DatabaseHelperClass for what each type and power holds.
        /// </summary>
        public static void UpdateDatabaseInfo(int power, int value, int type, int coins)
        {
            // Value and coins are stored as text under Id type * 100 + power. For example, power 5
            // with type 2 writes Id 205, the coin total.
            new DatabaseHelperClass().UpdatePowerInfo(power, type, value.ToString(), coins.ToString());
        }

        private static int ReadInfo(DatabaseHelperClass db, int power, int type, int missing)
        {
            string value = db.ReadPowerInfo(power, type);
            // A missing record yields the caller's default, so a first run starts at level 1 with
            // 0 coins and no boosters.
            return value == null ? missing : Convert.ToInt32(value);
        }

        public override void Initialize()
        {
            DatabaseHelperClass db = new DatabaseHelperClass();
            LevelNumber = ReadInfo(db, 0, 1, 1);
            TotalCoins = ReadInfo(db, 5, 2, 0);
            for (int i = 0; i < _power_count.Length; i++)
            {
                _power_count[i] = ReadInfo(db, i, 2, 0);
            }
            // Records 300 to 302 hold the map booster counts and 303 to 305 their unlocked flags;
            // only a stored 1 counts as unlocked.
            for (int i = 0; i < 3; i++)
            {
                LevelPage.Instance._power_count[i] = ReadInfo(db, i, 3, 0);
                LevelPage.Instance.is_active_power[i] = ReadInfo(db, i + 3, 3, 0) == 1;
            }
            for (int i = 0; i < settingArray.Length; i++)
            {
                settingArray[i] = ReadInfo(db, 10 + i, 1, 0);
            }
            // Cleared first so that a level with no saved result reads as 0 stars.
            Array.Clear(adventure_starList_, 0, adventure_starList_.Length);
            foreach (tblStar star in db.ReadAllLevels())
            {
                // Level 3 saved with 2 stars sets index 2 to 2.
                adventure_starList_[star.Level - 1] = star.Stars;
            }
            base.Initialize();
        }

        public override void LoadContent()
        {
            _background = LoadAsset<Texture2D>("MainPage\\background");
            button = LoadAsset<Texture2D>("MainPage\\button");
            for (int i = 0; i < _fb_buttons.Length; i++)
            {
                _fb_buttons[i] = LoadAsset<Texture2D>("MainPage\\fb_button_" + i);
            }
            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            while (TouchPanel.IsGestureAvailable)
            {
                gesture = TouchPanel.ReadGesture();
                // The hit test reads the gesture just stored, against the same centred box Draw
                // uses. For example, a 200-pixel-wide button starts at x = (480 - 200) / 2 = 140.
                if (gesture.GestureType == GestureType.Tap &&
                    screenManager.checkPoints(new Vector2((Device_Width - button.Width) / 2, (Device_Height - button.Height) / 2), button.Width, button.Height))
                {
                    AudioManager.PlaySound("click");
                    screenManager.setCurrentScreen(LevelPage.Instance, false, false);
                    // After the switch the manager's active screen is the level map, whose gesture
                    // checkPoints would test. Reading therefore stops here, and any gestures still
                    // queued stay on the touch panel.
                    break;
                }
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Draw(_background, Rectangle(0, 0, Device_Width, Device_Height), Color.White);
            spriteBatch.Draw(button, Vector2((Device_Width - button.Width) / 2, (Device_Height - button.Height) / 2), Color.White);
            // The label is centred by its width and height at 0.8 scale, because DrawString scales
            // it from the given top-left corner.
            spriteBatch.DrawString(NEW_FONT, "PLAY", Vector2((Device_Width - 0.8f * NEW_FONT.MeasureString("PLAY").Width) / 2, (Device_Height - 0.8f * NEW_FONT.MeasureString("PLAY").Height) / 2),
                Color.White, 0, Vector2(0, 0), 0.8f, SpriteEffects.None, 0);
            base.Draw(gameTime);
        }
    }
}
