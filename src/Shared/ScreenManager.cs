/*
 * Runs the game's screen flow as a drawable component. LoadContent builds the shared sprite batch,
 * the fonts and a 1x1 white texture, gives the content manager to AudioManager and prepares the
 * ads. It then hands every screen this manager and the sprite batch, runs each screen's Initialize
 * before any LoadContent, and opens the main page. Each Update loads a rewarded video when asked,
 * advances the tweens and handles the back key. It then updates the pop-up if one is open,
 * otherwise the current screen. Draw paints the current screen and then the pop-up in one sprite
 * batch.
 */
using Android.Gms.Ads;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using MonoGame.Extended.BitmapFonts;
using Toy_Blast;
using Toy_Blast.Code_Files;
using TweenAccesors;
using TweenEngine;

namespace Shared
{
    /// <summary>
    /// Loads every screen at start, shows one screen with at most one pop-up over it, runs the
    /// tweens and wraps the ad service.
    /// </summary>
    internal class ScreenManager : DrawableGameComponent
    {
        public enum Orientation { Portrait, Landscape }
        public enum Language { English, NonEnglish }

        public static Language language = Language.English;
        public static bool can_load_reward_video = true;
        public Orientation screen_orientation = Orientation.Portrait;
        /// <summary>
        /// A 1x1 white pixel that screens stretch and tint to fill rectangles.
        /// </summary>
        public Texture2D blank;
        public TweenManager tweenManager = new TweenManager();
        public Activity1 _activiy;
        public Rectangle adProviderRectangle;
        public int Device_Width { get { return GameScreen.Device_Width; } }
        public int Device_Height { get { return GameScreen.Device_Height; } }
        public Microsoft.Xna.Framework.Content.ContentManager Content { get { return Game.Content; } }

        private SpriteBatch spriteBatch;
        /// <summary>
        /// activeScreen is the screen whose last gesture the checkPoints hit tests read. It is set
        /// on every screen change and at the start of each update.
        /// </summary>
        private GameScreen currentScreen, popUpScreen, activeScreen;
        private IRewardedVideoAd rewardedVideo;
        private InterstitialAd interstitial;
        /// <summary>
        /// Starts true so that a back key already held at start does not count as a press.
        /// </summary>
        private bool backWasDown = true;

        /// <summary>
        /// The screen that receives updates: the pop-up while one is open.
        /// </summary>
        public GameScreen CurrentScreen { get { return popUpScreen ?? currentScreen; } }

        public ScreenManager(Game game, Activity1 activity) : base(game)
        {
            _activiy = activity;
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            blank = new Texture2D(GraphicsDevice, 1, 1);
            blank.SetData(new[] { Color.White });
            GameScreen.gameFont = Content.Load<SpriteFont>("Fonts/gameFont");
            GameScreen.Bitmap_Font = new BitmapFont(Content.Load<SpriteFont>("Fonts/BitmapFont"));
            GameScreen.NEW_FONT = new BitmapFont(Content.Load<SpriteFont>("Fonts/NewFont"));
            // Must be set before any sound plays, because AudioManager loads its sounds through
            // it.
            AudioManager.Content = Content;

            rewardedVideo = MobileAds.GetRewardedVideoAdInstance(_activiy);
            rewardedVideo.RewardedVideoAdListener = _activiy;
            interstitial = new InterstitialAd(_activiy);
            // The first interstitial is requested here so that one can be ready by the first
            // ShowInterstitialAd.
            interstitial.LoadAd(new AdRequest.Builder().Build());

            // Other screens draw the map's textures and the summary panel, so they load first.
            for (int i = 0; i < LevelPage.Instance._textures.Length; i++)
            {
                LevelPage.Instance._textures[i] = Content.Load<Texture2D>("LevelPage/texture_" + i);
            }
            GameSummary.Instance.gameSummaryImage = Content.Load<Texture2D>("gamePage/summary");
            LevelPage.Instance.Load_Files_Per_Mode();

            GameScreen[] screens = { MainPage.Instance, LevelPage.Instance, GamePlay.Instance, GameSummary.Instance,
                BuyScreen.Instance, BuyCoinsScreen.Instance, PowerAddScreen.Instance, RatePopUp.Instance, RewardVideoPopUp.Instance };
            // This runs in two passes: every screen gets its manager, its sprite batch and its
            // Initialize call before any LoadContent runs.
            foreach (GameScreen screen in screens)
            {
                screen.screenManager = this;
                screen.spriteBatch = spriteBatch;
                screen.Initialize();
            }
            foreach (GameScreen screen in screens)
            {
                screen.LoadContent();
            }
            // Opening the main page also enables the tap gesture through its ReInitialize.
            setCurrentScreen(MainPage.Instance, false, false);
        }

        /// <summary>
        /// A pop-up is drawn over the current screen and takes the input until swapScreen closes
        /// it. Any other screen replaces the current one and closes the pop-up.
        /// </summary>
        public void setCurrentScreen(GameScreen screen, bool isPopUp, bool keepState)
        {
            if (isPopUp)
            {
                popUpScreen = screen;
            }
            else
            {
                popUpScreen = null;
                currentScreen = screen;
            }
            // The new screen becomes active at once, so a hit test later in the same update reads
            // its gesture, not the caller's.
            activeScreen = screen;
            // Runs on every showing, enabling the screen's gestures and placing its ad banner.
            screen.ReInitialize();
        }

        public void swapScreen()
        {
            // Closing a pop-up only restores the gestures of the screen below; that screen's
            // ReInitialize is not run again. activeScreen stays the pop-up until the next update.
            popUpScreen = null;
            TouchPanel.EnabledGestures = currentScreen.myGestureType;
        }

        public bool checkPoints(Rectangle rectangle)
        {
            // Tests the position of the gesture the active screen last stored, so a screen must
            // save the sample it read into its gesture field first.
            return checkPoints(rectangle, activeScreen.gesture.Position);
        }

        public bool checkPoints(Vector2 topLeft, int width, int height)
        {
            // The corner is truncated to whole pixels. For example, (370.6, 305) with a width of
            // 40 tests x from 370 up to, but not including, 410.
            return checkPoints(new Rectangle((int)topLeft.X, (int)topLeft.Y, width, height));
        }

        public bool checkPoints(Rectangle rectangle, Vector2 point)
        {
            return rectangle.Contains(point);
        }

        public void UpdateTween(TweenObject tweenObject, int type, float seconds, float by)
        {
            // Moves the chosen value by the given amount from wherever it is when the tween
            // starts, using the object's easing. tweenManager, advanced in Update, runs it.
            Tween.to(tweenObject, type, seconds).targetRelative(by).ease(tweenObject.Equation).start(tweenManager);
        }

        public void UpdateTween(TweenObject tweenObject, int type, float seconds, Vector2 to)
        {
            // An absolute target for both values, as used by TweenObject type 2.
            Tween.to(tweenObject, type, seconds).target(to.X, to.Y).ease(tweenObject.Equation).start(tweenManager);
        }

        public void UpdateTweenTarget(TweenObject tweenObject, int type, float seconds, float to)
        {
            // An absolute target for a single value.
            Tween.to(tweenObject, type, seconds).target(to).ease(tweenObject.Equation).start(tweenManager);
        }

        public bool Is_Any_Vidoe_Ad_Available()
        {
            return IsRewardLoaded();
        }

        public bool IsRewardLoaded()
        {
            return rewardedVideo.IsLoaded;
        }

        public void ShowRewardedVideo()
        {
            if (rewardedVideo.IsLoaded)
            {
                rewardedVideo.Show();
            }
        }

        public void ShowInterstitialAd(int level)
        {
            if (interstitial.IsLoaded)
            {
                interstitial.Show();
            }
            // A new interstitial is requested after every call, whether one was shown or not, so a
            // later call may find one ready.
            interstitial.LoadAd(new AdRequest.Builder().Build());
        }

        /// <summary>
        /// True when the tap lands on the banner of a screen that shows one.
        /// </summary>
        public bool isClickOnAdd()
        {
            // A tap counts on the banner only when the active screen shows one at the top or
            // bottom. adProviderRectangle is wherever a screen last placed it.
            return (activeScreen.isTopAddAvailable || activeScreen.isBottomAddAvailable) && checkPoints(adProviderRectangle);
        }

        public override void Update(GameTime gameTime)
        {
            if (can_load_reward_video)
            {
                // The flag is cleared before the request, so one load is made each time it is set
                // to true.
                can_load_reward_video = false;
                rewardedVideo.LoadAd(new AdRequest.Builder().Build());
            }
            // Tweens advance by the real elapsed seconds, whatever screen is shown.
            tweenManager.update((float)gameTime.ElapsedGameTime.TotalSeconds);

            // Android's back key: GamePad Back, or Escape on a keyboard.
            bool backDown = GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Escape);
            // Acts only on the update where the key goes from up to down, so holding it fires
            // once.
            if (backDown && !backWasDown)
            {
                OnBackKey();
            }
            backWasDown = backDown;

            // Re-read on each update, so a pop-up opened or closed during the last update now gets
            // the input.
            activeScreen = CurrentScreen;
            activeScreen.Update(gameTime);
        }

        private void OnBackKey()
        {
            // The back key is ignored while a pop-up is open.
            if (popUpScreen != null)
            {
                return;
            }
            // On the level map the page handles the key itself, and on the main page the key quits
            // the game; other screens ignore it.
            if (currentScreen == LevelPage.Instance)
            {
                LevelPage.Instance.onBackKey();
            }
            else if (currentScreen == MainPage.Instance)
            {
                Game.Exit();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();
            // One Begin and End pair is used, and the pop-up is drawn last so it lies over the
            // current screen.
            currentScreen.Draw(gameTime);
            if (popUpScreen != null)
            {
                popUpScreen.Draw(gameTime);
            }
            spriteBatch.End();
        }
    }
}
