/*
 * Shows an overlay over gameplay that offers five extra moves for 50 coins, or for a rewarded
 * video when one is available, and has a close button. ReInitialize starts a tween that drops the
 * panel from 300 pixels above into place. Update steps a looping video-icon animation and handles
 * taps. Draw renders every panel element shifted by the tween's current location. Closing and
 * buying both return control through screenManager.swapScreen, and buying also resets GamePlay
 * state and saves the coin total.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

using Shared;
using MonoGame.Extended.BitmapFonts;
using Android.Content;
using TweenAccesors;
using DBHelper;
using TweenEngine;

namespace Toy_Blast
{
    class BuyScreen : GameScreen
    {
        private static BuyScreen _instance;
        /// <summary>
        /// Created on first access and reused afterwards, so field values carry over between
        /// showings until ReInitialize resets them.
        /// </summary>
        public static BuyScreen Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new BuyScreen();
                }
                return _instance;
            }
        }

        public BuyScreen()
        {
            // Only tap gestures are requested, so Update never sees drags or holds.
            myGestureType = GestureType.Tap;
        }

        public override void Initialize()
        {
            // Text_Scaling is set before base.Initialize runs: 0.7 for English and 0.5 for any
            // other language.
            switch (ScreenManager.language)
            {
                case ScreenManager.Language.English:
                    Text_Scaling = 0.7f;
                    break;
                case ScreenManager.Language.NonEnglish:
                    Text_Scaling = 0.5f;
                    break;
            }
            base.Initialize();
        }

        TweenObject _tween;
        /// <summary>
        /// video_frame cycles from 1 to 16 and selects the sprite named "videonex" plus that
        /// number; delay counts updates between frame steps.
        /// </summary>
        int video_frame, delay;
        public override void ReInitialize()
        {
            // A fresh tween on each reopen makes the slide-in replay every time the screen is
            // shown.
            _tween = new TweenObject();
            _tween.Location = new Vector2(0, -300);
            _tween.Equation = TweenEngine.TweenEquations.easeOutBack;

            video_frame = 1;
            delay = 0;

            // Eases the offset from -300 toward 0 over one second; easeOutBack overshoots slightly
            // before settling.
            Tween.to(_tween, 1, 1f)
                .target(0f)
                .ease(_tween.Equation)
                .start(screenManager.tweenManager);
            base.ReInitialize();
        }

        public override void LoadContent()
        {
            base.LoadContent();
        }
        
        public override void Update(GameTime gameTime)
        {
            // The frame advances once every three updates, as delay runs 0, 1, 2 and then resets,
            // so one loop of 16 frames takes 48 updates.
            if (delay < 2)
            {
                delay++;
            }
            else
            {
                delay = 0;
                if (video_frame < 16)
                {
                    video_frame++;
                }
                else
                {
                    video_frame = 1;
                }
            }
            
            // Drains every queued gesture, so taps made during the slide-in are consumed and lost
            // rather than replayed later.
            while (TouchPanel.IsGestureAvailable)
            {
                gesture = TouchPanel.ReadGesture();
                
                // Location.Y equals 0 exactly only once the tween has finished, so buttons respond
                // only after the panel is at rest.
                if (gesture.GestureType == GestureType.Tap && _tween.Location.Y == 0)
                {
                    // Uses the same spot where Draw places the close texture, without the tween
                    // offset, which is zero by this point.
                    if (screenManager.checkPoints(new Vector2(Device_Width / 2 + 130, Device_Height / 2 - 95), LevelPage.Instance._textures[10].Width, LevelPage.Instance._textures[10].Height))
                    {
                        GamePlay.Instance.canGoFurther = true;
                        screenManager.swapScreen();
                        // Leaves the loop so that no further taps act on this screen after it has
                        // been swapped out.
                        break;
                    }
                    else if (screenManager.checkPoints(new Rectangle((int)((Device_Width - (GamePlay.Instance.SpriteArray[16].Width * 0.7f)) / 2), (Device_Height - GamePlay.Instance.SpriteArray[16].Height) / 2 + 180 - (int)((GamePlay.Instance.SpriteArray[16].Height * 0.7f) / 2), (int)(GamePlay.Instance.SpriteArray[16].Width * 0.7f), (int)(GamePlay.Instance.SpriteArray[16].Height * 0.7f))))
                    {
                        // The hit box matches the Continue button drawn at 0.7 scale around the
                        // +180 offset; the purchase grants 5 moves and removes 50 coins from the
                        // shared total.
                        GamePlay.moves = 5;
                        MainPage.TotalCoins -= 50;
                        UpdateDatabaseInfo(5, MainPage.TotalCoins);
                        GamePlay.is_user_rewarded = true;
                        GamePlay.Instance.canDetectTouch = true;
                        // Resets the panda game so that play resumes with the restored move count.
                        GamePlay.Instance.panda_game.Initialize();
                        screenManager.swapScreen();
                    }
                    else if (screenManager.Is_Any_Vidoe_Ad_Available() && screenManager.checkPoints(new Vector2((Device_Width - GamePlay.Instance.SpriteArray[16].Width) / 2, (Device_Height - GamePlay.Instance.SpriteArray[16].Height) / 2 + 260 - GamePlay.Instance.SpriteArray[16].Height / 2), GamePlay.Instance.SpriteArray[16].Width, GamePlay.Instance.SpriteArray[16].Height))
                    {
                        // The video is started on the Android UI thread; this screen stays open,
                        // and the hit box is the full-size button drawn at +260.
                        screenManager._activiy.RunOnUiThread(screenManager.ShowRewardedVideo);
                    }
                }
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Both string arguments carry the same coin total here. Any exception is swallowed, so a
        /// failed save leaves the in-memory deduction in place.
        /// </summary>
        private void UpdateDatabaseInfo(int power, int updatedValue)
        {
            try
            {
                DatabaseHelperClass db = new DatabaseHelperClass();
                db.UpdatePowerInfo(power, 2, updatedValue.ToString(), MainPage.TotalCoins.ToString());
            }
            catch { }
        }

        public override void Draw(GameTime gameTime)
        {
            // Dims the whole game view with 70% black behind the panel.
            spriteBatch.Draw(screenManager.blank, new Rectangle(0, 0, Device_Width, Device_Height), Color.Black * 0.7f);
            spriteBatch.Draw(GamePlay.Instance._assets[28], new Vector2(Device_Width / 2, Device_Height / 2) + _tween.Location, null, Color.White, 0f, new Vector2(GamePlay.Instance._assets[28].Width / 2, GamePlay.Instance._assets[28].Height / 2), 1.0f, SpriteEffects.None, 0);
            // Centres the text by subtracting its width measured at 0.8 scale from the device
            // width and halving the result.
            spriteBatch.DrawString(Bitmap_Font, "Get extra 5 moves", new Vector2((Device_Width - 0.8f * Bitmap_Font.MeasureString("Get extra 5 moves").Width) / 2, Device_Height / 2 - 7) + _tween.Location, Color.Orange, 0, new Vector2(0, 0), 0.8f, SpriteEffects.None, 0);
            spriteBatch.DrawString(Bitmap_Font, "for 50 coins", new Vector2((Device_Width - 0.8f * Bitmap_Font.MeasureString("for 50 coins").Width) / 2, Device_Height / 2 + 27) + _tween.Location, Color.Orange, 0, new Vector2(0, 0), 0.8f, SpriteEffects.None, 0);
            spriteBatch.Draw(GamePlay.Instance.SpriteArray[16], new Vector2(Device_Width / 2, (Device_Height - GamePlay.Instance.SpriteArray[16].Height) / 2 + 180) + _tween.Location, null, Color.White, 0f, new Vector2(GamePlay.Instance.SpriteArray[16].Width / 2, GamePlay.Instance.SpriteArray[16].Height / 2), 0.7f, SpriteEffects.None, 0);
            spriteBatch.DrawString(Bitmap_Font, "Continue", new Vector2((Device_Width - 0.8f * Bitmap_Font.MeasureString("Continue").Width) / 2, (Device_Height - GamePlay.Instance.SpriteArray[16].Height) / 2 + 164) + _tween.Location, Color.White, 0, new Vector2(0, 0), 0.8f, SpriteEffects.None, 0);
            spriteBatch.Draw(LevelPage.Instance._textures[10], new Vector2(Device_Width / 2 + 130, Device_Height / 2 - 95) + _tween.Location, Color.White);
            // The coin counter is drawn without the tween offset, so it stays fixed while the
            // panel slides.
            spriteBatch.Draw(GamePlay.Instance._assets[2], new Vector2(10, 10), Color.White);
            spriteBatch.DrawString(Bitmap_Font, MainPage.TotalCoins.ToString(), new Vector2(85, 32), ColorUpdate(255, 247, 214, 255), 0f, new Vector2(0, 0), 0.75f, SpriteEffects.None, 0);
            if (screenManager.Is_Any_Vidoe_Ad_Available())
            {
                spriteBatch.Draw(GamePlay.Instance.SpriteArray[16], new Vector2(Device_Width / 2, (Device_Height - GamePlay.Instance.SpriteArray[16].Height) / 2 + 260) + _tween.Location, null, Color.White, 0f, new Vector2(GamePlay.Instance.SpriteArray[16].Width / 2, GamePlay.Instance.SpriteArray[16].Height / 2), 1.0f, SpriteEffects.None, 0);
                // These labels use fixed x positions instead of the centring used for the other
                // text.
                spriteBatch.DrawString(Bitmap_Font, "Get 5 Moves", new Vector2(140, 595) + _tween.Location, Color.White, 0, new Vector2(0, 0), 0.5f, SpriteEffects.None, 0);
                spriteBatch.DrawString(Bitmap_Font, "For Free", new Vector2(155, 620) + _tween.Location, Color.White, 0, new Vector2(0, 0), 0.5f, SpriteEffects.None, 0);
                // Only the tween's Y offset is applied; the source rectangle, angle and centre all
                // come from the current animation frame's sprite entry.
                spriteBatch.Draw(GamePlay.Instance.SpriteArray[22], new Vector2(Device_Width / 2 + 58, 610 + _tween.Location.Y), GamePlay._sprites["videonex" + video_frame]._source, Color.White, GamePlay._sprites["videonex" + video_frame].angle, GamePlay._sprites["videonex" + video_frame].center, 0.6f, SpriteEffects.None, 0);
            }
            base.Draw(gameTime);
        }
    }
}
