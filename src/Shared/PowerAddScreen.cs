/*
 * A pop-up that sells one booster for a fixed coin price. The screen that opens it sets
 * _selected_power and shows it as a pop-up. Update closes it on the close button or after a
 * successful Buy. Buy changes the shared counts in MainPage or on the level map and saves them
 * together with the coin total. Draw dims whatever lies below, then draws the panel, the chosen
 * booster's icon, the price, the buy button and the player's coins.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using MonoGame.Extended.BitmapFonts;
using Toy_Blast;

namespace Shared
{
    /// <summary>
    /// Pop-up that buys one booster with coins: _selected_power 0-4 are the in-play boosters,
    /// 5-7 the level map's three.
    /// </summary>
    internal class PowerAddScreen : GameScreen
    {
        public const int PRICE = 50;
        public int _selected_power;
        /// <summary>
        /// Sprite sheet frame names of the map boosters, indexed by _selected_power - 5.
        /// </summary>
        private static readonly string[] map_power = { "Rotor", "Bomb", "Collect_Color_Blast" };

        private static PowerAddScreen _instance;
        public static PowerAddScreen Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PowerAddScreen();
                }
                return _instance;
            }
        }

        private PowerAddScreen()
        {
            myGestureType = GestureType.Tap;
        }

        private Rectangle BuyButton()
        {
            // The button's size comes from its texture, so Draw and the hit test stay in step. On
            // a 480 by 800 screen its top is at y = 500.
            Texture2D button = GamePlay.Instance.SpriteArray[16];
            return Rectangle((Device_Width - button.Width) / 2, Device_Height / 2 + 100, button.Width, button.Height);
        }

        private Vector2 CloseButton()
        {
            // Top-left corner of the close button, (370, 305) on a 480 by 800 screen; its size is
            // taken from the close texture.
            return Vector2(Device_Width / 2 + 130, Device_Height / 2 - 95);
        }

        /// <summary>
        /// Takes the price and adds one booster, both saved. Too few coins buys nothing.
        /// </summary>
        public bool Buy()
        {
            // Exactly PRICE coins is enough and leaves 0.
            if (MainPage.TotalCoins < PRICE)
            {
                return false;
            }
            MainPage.TotalCoins -= PRICE;
            if (_selected_power >= 5)
            {
                // Map boosters are saved as type 3. For example, _selected_power 6 raises count 1
                // and writes Id 301.
                int index = _selected_power - 5;
                LevelPage.Instance._power_count[index]++;
                MainPage.UpdateDatabaseInfo(index, LevelPage.Instance._power_count[index], 3, MainPage.TotalCoins);
            }
            else
            {
                // In-play boosters are saved as type 2, under Ids 200 to 204.
                MainPage._power_count[_selected_power]++;
                MainPage.UpdateDatabaseInfo(_selected_power, MainPage._power_count[_selected_power], 2, MainPage.TotalCoins);
            }
            // The coin total's own record, Id 205, is the one MainPage.Initialize reads back. For
            // example, 120 coins are saved here as 70.
            MainPage.UpdateDatabaseInfo(5, MainPage.TotalCoins, 2, MainPage.TotalCoins);
            return true;
        }

        public override void Update(GameTime gameTime)
        {
            while (TouchPanel.IsGestureAvailable)
            {
                gesture = TouchPanel.ReadGesture();
                // Only taps are handled; other gestures are read and dropped.
                if (gesture.GestureType != GestureType.Tap)
                {
                    continue;
                }
                // Close is tested before buy, so a tap inside both boxes only closes the pop-up.
                if (screenManager.checkPoints(CloseButton(), LevelPage.Instance._textures[10].Width, LevelPage.Instance._textures[10].Height))
                {
                    AudioManager.PlaySound("click");
                    screenManager.swapScreen();
                    break;
                }
                // Buy is called only when the tap hits the button. With too few coins nothing
                // happens and the pop-up stays open.
                if (screenManager.checkPoints(BuyButton()) && Buy())
                {
                    AudioManager.PlaySound("coin");
                    screenManager.swapScreen();
                    break;
                }
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            Texture2D panel = GamePlay.Instance._assets[28];
            Vector2 centre = Vector2(Device_Width / 2, Device_Height / 2);
            // The 1x1 white texture, stretched over the whole screen and tinted 70% black, darkens
            // the screen below.
            spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black * 0.7f);
            spriteBatch.Draw(panel, centre, null, Color.White, 0, Vector2(panel.Width / 2, panel.Height / 2), 1f, SpriteEffects.None, 0);
            if (_selected_power >= 5)
            {
                // Map boosters are drawn from their sprite sheet frame, using its stored rotation
                // and centre so that a rotated frame shows upright.
                SpriteReader.SpriteFrame frame = GamePlay._sprites[map_power[_selected_power - 5]];
                spriteBatch.Draw(LevelPage.Instance._textures[13], centre - Vector2(0, 40), frame._source, Color.White, frame.angle, frame.center, 0.6f, SpriteEffects.None, 0);
            }
            else
            {
                // In-play boosters use the assets from index 14 on; for example, _selected_power 2
                // draws _assets[16].
                Texture2D icon = GamePlay.Instance._assets[14 + _selected_power];
                spriteBatch.Draw(icon, centre - Vector2(0, 40), null, Color.White, 0, Vector2(icon.Width / 2, icon.Height / 2), 0.5f, SpriteEffects.None, 0);
            }
            string text = "1 for " + PRICE + " coins";
            spriteBatch.DrawString(Bitmap_Font, text, Vector2((Device_Width - 0.7f * Bitmap_Font.MeasureString(text).Width) / 2, Device_Height / 2 + 30), Color.Orange, 0, Vector2(0, 0), 0.7f, SpriteEffects.None, 0);
            Rectangle buy = BuyButton();
            // The button turns grey when Buy would refuse, by the same coin test.
            spriteBatch.Draw(GamePlay.Instance.SpriteArray[16], buy, MainPage.TotalCoins >= PRICE ? Color.White : Color.Gray);
            // Centres the label, at 0.8 scale, on the button's centre.
            spriteBatch.DrawString(Bitmap_Font, "Buy", Vector2(buy.Center.X - 0.8f * Bitmap_Font.MeasureString("Buy").Width / 2, buy.Center.Y - 0.8f * Bitmap_Font.MeasureString("Buy").Height / 2), Color.White, 0, Vector2(0, 0), 0.8f, SpriteEffects.None, 0);
            spriteBatch.Draw(LevelPage.Instance._textures[10], CloseButton(), Color.White);
            spriteBatch.Draw(GamePlay.Instance._assets[2], Vector2(10, 10), Color.White);
            spriteBatch.DrawString(Bitmap_Font, MainPage.TotalCoins.ToString(), Vector2(85, 32), ColorUpdate(255, 247, 214, 255), 0f, Vector2(0, 0), 0.75f, SpriteEffects.None, 0);
            base.Draw(gameTime);
        }
    }
}
