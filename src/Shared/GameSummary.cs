/*
 * Shows the end-of-level panel over the game in one of two forms, chosen by the static
 * isLevelComplete flag: a completed form with stars, score, best score and a coin reward, or a
 * failed form with a sad pet and the level targets. ReInitialize must run each time the screen is
 * shown, because it reads the results from GamePlay and the database, lays out the panel for the
 * current orientation and starts it sliding in. Update enables taps only once the shared tween
 * offset reaches x = 0. A tapped button first grows and shrinks in UpdateScale, and then the panel
 * slides out. When the offset reaches 600, the chosen button's action runs. Most drawn elements
 * add the same tween offset, so the panel moves as one piece.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using MonoGame.Extended.BitmapFonts;
using TweenEngine;
using TweenAccesors;
using DBHelper;
using MonoGame.Extended;
using Shared.Helpers;
using Toy_Blast;
#endregion

// Display these screen when level is completed or failed....  

namespace Shared
{
    /// <summary>
    /// Reached only through Instance, since the constructor is private.
    /// </summary>
    sealed class GameSummary : GameScreen 
    {
        /// <summary>
        /// Gates tap handling. ReInitialize clears it and Update sets it once the panel sits at x =
        /// 0, so taps made during the slide-in are ignored.
        /// </summary>
        bool canDetectTouch;
        public Texture2D effect;

        /// <summary>
        /// Its Location is the panel offset shared by drawing and hit testing. Update watches its X
        /// for 0 (settled) and for 600 (slid out, so run the chosen action).
        /// </summary>
        TweenObject _tweenObject;

        public Texture2D gameSummaryImage;
        Color color = Color.Black;
        /// <summary>
        /// Vertical base for the Score and Best rows, set per language in the constructor.
        /// </summary>
        int Initial_YGap;

        Vector2 diff = new Vector2(0, 0);
        /// <summary>
        /// Layout shifts set by UpdateConfiguration: x +160 and y -120 in landscape, x 0 and y +10
        /// in portrait.
        /// </summary>
        int y_extra_gap_orientation = 0, x_extra_gap_orientation = 0;
        /// <summary>
        /// Set when Home, Next or Replay is tapped. It blocks further button taps until
        /// ReInitialize clears it, and it tells UpdateConfiguration that a slide-out is under way.
        /// </summary>
        bool IsHomeNextClicked = false;
        bool isScreenMove = true;
        /// <summary>
        /// Earned-star animations; only the first starCount entries are moved and drawn.
        /// </summary>
        Star[] _stars = new Star[3];
        /// <summary>
        /// Press growth in pixels for each button, from 0 to 4. Drawn and hit rectangles grow by 2
        /// * scale and shift by -scale, so they stay centred, e.g. 85 px at rest and 93 px at full
        /// size.
        /// </summary>
        int[] _scale = new int[3];
        /// <summary>
        /// True while a pressed button is still growing; it is cleared at full size so the button
        /// shrinks back.
        /// </summary>
        bool[] isClick = new bool[3];
        public AudioEffect _coin_sound = new AudioEffect("coin", 3);

        int starCount;
        public static int starNumber;
        /// <summary>
        /// Chooses which form is drawn and updated; it is set outside this class before the screen
        /// is shown.
        /// </summary>
        public static bool isLevelComplete = false;
        int currentScore;
        int best_score;

        /// <summary>
        /// Makes Update launch the coin flight tweens only once per showing.
        /// </summary>
        bool isStartCoins;
        /// <summary>
        /// Value shown on the coin counter. It starts below the total by the reward and counts up
        /// as each coin lands.
        /// </summary>
        int coinCount;
        /// <summary>
        /// Number of reward coins to animate; ReInitialize creates one flying coin per unit.
        /// </summary>
        public static int coin_given = 0;
        /// <summary>
        /// Flying coins; each one is removed when it reaches the counter at (47, 44).
        /// </summary>
        List<TweenTexture2D> _coins = new List<TweenAccesors.TweenTexture2D>();

        /// <summary>
        /// Built fresh in each ReInitialize for the failed form only; Update and
        /// DrawFailedAlertScreen use it only when isLevelComplete is false.
        /// </summary>
        public GamePets _sad_panda;

        static GameSummary gameSummary;
        string tempSTR = "";
        /// <summary>
        /// Creates the single instance on first access and returns the same one afterwards.
        /// </summary>
        public static GameSummary Instance
        {
            get
            {
                if (gameSummary == null)
                {
                    gameSummary = new GameSummary();
                }
                return gameSummary;
            }
        }
        /// <summary>
        /// Taps are the only gesture kind this screen reads. Non-English text puts the score rows 7
        /// px lower (147 instead of 140).
        /// </summary>
        GameSummary()
        {
            myGestureType = GestureType.Tap;
            switch (ScreenManager.language)
            {
                case ScreenManager.Language.English:
                    Initial_YGap = 140; break;
                case ScreenManager.Language.NonEnglish:
                    Initial_YGap = 147; break;
            }
        }

        /// <summary>
        /// Creates the tween target and the three stars once. Their positions, scales and rotations
        /// match the outlines in DrawCompleteAlertScreen, and the 10 px gap equals the portrait y
        /// shift. UpdateConfiguration later moves the stars for the orientation in use.
        /// </summary>
        public override void Initialize()
        {
            _tweenObject = new TweenAccesors.TweenObject();
            float y_extra_gap = 10;

            _stars[0] = new Star(Vector2(129, 296 + y_extra_gap), 0.6f, MathHelper.ToRadians(-13), 1);
            _stars[1] = new Star(Vector2(238, 253 + y_extra_gap), 0.74f, MathHelper.ToRadians(0), 10);
            _stars[2] = new Star(Vector2(347, 296 + y_extra_gap), 0.6f, MathHelper.ToRadians(16), 19);
           
            base.Initialize();
        }

        /// <summary>
        /// Prepares a new showing, and must run before Draw or Update, since it fills the score,
        /// coin and pet state those methods read.
        /// </summary>
        public override void ReInitialize()
        {
            IsHomeNextClicked = false;
            // Applies the orientation offsets and star positions first. It also snaps the tween to
            // 0 (IsHomeNextClicked was just cleared), but the slide-in set near the end of this
            // method overrides that.
            UpdateConfiguration();
            best_score = 0;
            isStartCoins = false;

            if (isLevelComplete == true)
            {
                screenManager.ShowInterstitialAd(GamePlay.levelNumber);
                for (int a = 0; a < _stars.Length; a++)
                {
                    // Resets star a with 1 + 15a (1, 16, 31) and a + 1 (1, 2, 3) as arguments.
                    _stars[a].Reset( 1 + (a) * 15, a + 1);
                }

                DatabaseHelperClass _dbhelper = new DatabaseHelperClass();
                // Stored record for this level; if there is none, best_score keeps the 0 set
                // above.
                tblStar levelInfo = _dbhelper.ReadLevelInfo(GamePlay.levelNumber);

                starCount = GamePlay.starCount;
                currentScore = GamePlay.levelScore;
                if (levelInfo != null)
                {
                    best_score = Convert.ToInt32(levelInfo.Score);
                }

                _coins.Clear();
                // The counter starts short of the total by the reward, e.g. TotalCoins 120 and
                // coin_given 5 show 115 and reach 120 once all five coins land.
                coinCount = MainPage.TotalCoins - GameSummary.coin_given;
                // Coins start near the top centre at 0.85 scale in landscape, or at the left
                // middle at 0.45 scale in portrait; all of them fly to the same counter point.
                if (screenManager.screen_orientation == ScreenManager.Orientation.Landscape)
                {
                    for (int a = 0; a < GameSummary.coin_given; a++)
                    {
                        _coins.Add(new TweenTexture2D(GamePlay.Instance._assets[3], Vector2(Device_Width / 2, 100), Vector2(0.85f, 0.85f), 0, Color.White));
                    }
                }
                else
                {
                    for (int a = 0; a < GameSummary.coin_given; a++)
                    {
                        _coins.Add(new TweenTexture2D(GamePlay.Instance._assets[3], Vector2(100, Device_Height / 2), Vector2(0.45f, 0.45f), 0, Color.White));
                    }
                }
            }
            else
            {
                // Failed form: a new pet is built from the current game pet's name plus "2" and
                // loops the named animation.
                _sad_panda = new GamePets(GamePlay.Instance.panda_game.ToyName() + "2");
                _sad_panda.SetAnimation("shangxin2", 3, true);
            }


            // Clears the press state of all three buttons so no growth carries over from the last
            // showing.
            for (int a = 0; a < isClick.Length; a++)
            {
                isClick[a] = false;
                _scale[a] = 0;
            }
            IsButtonClicked = false;
            ButtonNumber = -1;
            isScreenMove = true;
           
            GameSummary.starNumber = 1;
            canDetectTouch = false;
            // Drops any running tween on the panel before starting the slide-in from x = -500;
            // taps stay off until the panel lands at 0.
            screenManager.tweenManager.killTarget(_tweenObject);
            _tweenObject.Equation = TweenEngine.TweenEquations.easeOutElastic;
            _tweenObject.Location = Vector2(-500, 0);
            screenManager.UpdateTween(_tweenObject, 0, 1, 500);

            base.ReInitialize();
        }

        

        public override void LoadContent()
        {
            base.LoadContent();
        }

        /// <summary>
        /// Called every frame from Update. During a press, the pressed button grows one pixel per
        /// frame to 4 and then shrinks: 0, 1, 2, 3, 4, then 3, 2, 1, 0. Buttons that were not
        /// pressed stay at 0.
        /// </summary>
        public void UpdateScale()
        {
            if (IsButtonClicked)
            {
                for (int a =0; a < isClick.Length; a++)
                {
                    if (isClick[a])
                    {
                        if (_scale[a] + 1 < 4)
                        {
                            _scale[a]++;
                        }
                        else
                        {
                            _scale[a] = 4;
                            isClick[a] = false;
                        }
                    }
                    else
                    {
                        if (_scale[a] - 1 > 0)
                        {
                            _scale[a]--;
                        }
                        else
                        {
                            _scale[a] = 0;
 
                           // Only the pressed button finishing its shrink ends the press. It
                           // resets the panel to 0 and starts the slide-out tween, and Update runs
                           // the action when X reaches 600.
                           if(a == ButtonNumber)
                           {
                               IsButtonClicked = false;

                               screenManager.tweenManager.killTarget(_tweenObject);
                               _tweenObject.Equation = TweenEngine.TweenEquations.easeInOutElastic;
                               _tweenObject.Location = Vector2(0, 0);
                               screenManager.UpdateTween(_tweenObject, 0, 1, 600);
                           }
                            
                        }
                    }
                }
                
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Dims the game beneath with black at 75% opacity before the panel is drawn.
            spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black * 0.75f);

            if (isLevelComplete == true)
            {
                DrawCompleteAlertScreen();
            }
            else
            {
                DrawFailedAlertScreen();
            }
            base.Draw(gameTime);

        }
        /// <summary>
        /// Banner area of 480 by 80 at the top left.
        /// </summary>
        public override void SetAdRectangle()
        {
            screenManager.adProviderRectangle = Rectangle(0, 0, 480, 80);
            base.SetAdRectangle();
        }

        public override void UpdateConfiguration()
        {

            // Landscape: no banner rectangle, only the top ad flag set, and the stars moved right
            // 160 and up 120.
            if (screenManager.screen_orientation == ScreenManager.Orientation.Landscape)
            {
                y_extra_gap_orientation = -120;
                x_extra_gap_orientation = 160;
                screenManager.adProviderRectangle = Rectangle(0, 0, 0, 0);
                isTopAddAvailable = true;
                isBottomAddAvailable = false;
                isServerAddAvailable = false;


                _stars[0].SetPosition(129 + x_extra_gap_orientation, 296 + y_extra_gap_orientation);
                _stars[1].SetPosition(238 + x_extra_gap_orientation, 253 + y_extra_gap_orientation);
                _stars[2].SetPosition(347 + x_extra_gap_orientation, 296 + y_extra_gap_orientation);
            }
            else
            {
                // Portrait: bottom and server ad flags set, a 480 by 80 banner, and the stars
                // shifted down 10 as in Initialize.
                isTopAddAvailable = false;
                isBottomAddAvailable = true;
                isServerAddAvailable = true;

                y_extra_gap_orientation = 10;
                x_extra_gap_orientation = 0;
                screenManager.adProviderRectangle = Rectangle(0, 0, 480, 80);
                _stars[0].SetPosition(129 + x_extra_gap_orientation, 296 + y_extra_gap_orientation);
                _stars[1].SetPosition(238 + x_extra_gap_orientation, 253 + y_extra_gap_orientation);
                _stars[2].SetPosition(347 + x_extra_gap_orientation, 296 + y_extra_gap_orientation);

            }
            // Snaps the panel into place on an orientation change. A slide in progress is dropped
            // rather than finished at stale positions: the slide out after Home, Next or Retry
            // snaps to its end, 600, so that the chosen action still runs.
            screenManager.tweenManager.killTarget(_tweenObject);
            if (IsHomeNextClicked && !IsButtonClicked)
            {
                _tweenObject.Location = Vector2(600, 0);
            }
            else
            {
                _tweenObject.Location = Vector2(0 , 0);
            }
            base.UpdateConfiguration();
        }

        /// <summary>
        /// Failed form. The panel, titles, pet and target row move with the tween offset. The
        /// button rectangles use the same formula as the tap test in Update, so taps line up with
        /// what is drawn.
        /// </summary>
        void DrawFailedAlertScreen()
        {

            spriteBatch.Draw(gameSummaryImage, Vector2(_tweenObject.Location.X + Device_Width / 2, Device_Height / 2), null, Color.White, 0, Vector2(gameSummaryImage.Width / 2, gameSummaryImage.Height / 2), 1, SpriteEffects.None, 0);
            spriteBatch.DrawString(Bitmap_Font, "Level " + GamePlay.levelNumber, Vector2((Device_Width - Bitmap_Font.MeasureString("Level " + GamePlay.levelNumber).Width * 0.85f) / 2, 148) + _tweenObject.Location, Color.White, 0f, Vector2(0, 0), 0.85f, SpriteEffects.None, 0);

            spriteBatch.DrawString(Bitmap_Font, "LEVEL FAILED", Vector2((Device_Width - Bitmap_Font.MeasureString("LEVEL FAILED").Width * 1f) / 2 + _tweenObject.Location.X, 220 + y_extra_gap_orientation), Color.White, 0f, Vector2(0, 0), 1, SpriteEffects.None, 0);

            _sad_panda.Draw(spriteBatch, _tweenObject.Location.X + Device_Width / 2, Device_Height / 2 + 75);
            Vector2 panelOffset = _tweenObject.Location;
            spriteBatch.Draw(LevelPage.Instance._textures[0], Vector2(Device_Width / 2, 505) + panelOffset, null, Color.White, 0, Vector2(LevelPage.Instance._textures[0].Width / 2, LevelPage.Instance._textures[0].Height / 2), Vector2(1, 1.2f), SpriteEffects.None, 0);
            // Centres the target row at 75 px per target, e.g. a width of 480 with 4 targets
            // starts at (480 - 300) / 2 = 90.
            float x = (Device_Width - (GamePlay.Instance._list_of_target.Count * 75)) / 2;
            for (int a = 0; a < GamePlay.Instance._list_of_target.Count; a++)
            {
                GamePlay.Instance._list_of_target[a].Draw(spriteBatch, Vector2(x + a * 75, 480) + panelOffset, 1.1f);
                // Each target gets one of two marks at its lower right, chosen by whether its
                // Level_display_count is above 0.
                if (GamePlay.Instance._list_of_target[a].Level_display_count > 0)
                {
                    spriteBatch.Draw(GamePlay.Instance.SpriteArray[8], Vector2(x + a * 75, 508) + Vector2(62, 0) + panelOffset, null, Color.White, 0, new Vector2(GamePlay.Instance.SpriteArray[8].Width / 2, GamePlay.Instance.SpriteArray[8].Height / 2), 0.75f, SpriteEffects.None, 0);
                }
                else
                {
                    spriteBatch.Draw(GamePlay.Instance.SpriteArray[9], Vector2(x + a * 75, 508) + Vector2(62, 0) + panelOffset, null, Color.White, 0, new Vector2(GamePlay.Instance.SpriteArray[9].Width / 2, GamePlay.Instance.SpriteArray[9].Height / 2), 0.75f, SpriteEffects.None, 0);
                }
            }
            // Two buttons, 150 px apart, with indexes 0 and 1; Update maps 0 to Home and 1 to
            // Replay.
            for (int a = 0; a < 2; a++)
            {
                spriteBatch.Draw(GamePlay.Instance._assets[31 + a], Rectangle((int)_tweenObject.Location.X + 120 + (a * 150) - _scale[a] + x_extra_gap_orientation, 535 - _scale[a] + y_extra_gap_orientation, 85 + 2 * _scale[a], 85 + 2 * _scale[a]), Color.White);
            }
        }

        /// <summary>
        /// Completed form. Three buttons sit at 100 px steps: 0 is Home, 1 is share (fixed at 70 px
        /// and never animated), and 2 is Next. Earned stars are drawn over the outlines by _stars.
        /// </summary>
        void DrawCompleteAlertScreen()
        {
            int y_max_diff = y_extra_gap_orientation ;
            int x_max_diff = x_extra_gap_orientation ;

            spriteBatch.Draw(gameSummaryImage, Vector2(_tweenObject.Location.X + Device_Width / 2, Device_Height / 2), null, Color.White, 0, Vector2(gameSummaryImage.Width / 2, gameSummaryImage.Height / 2), 1, SpriteEffects.None, 0);
            spriteBatch.DrawString(Bitmap_Font, "Level " + GamePlay.levelNumber, Vector2((Device_Width - Bitmap_Font.MeasureString("Level " + GamePlay.levelNumber).Width * 0.85f) / 2, 148) + _tweenObject.Location, Color.White, 0, Vector2(0, 0), 0.85f, SpriteEffects.None, 0);
            // Outlines for all three star slots, at the same positions and rotations as _stars, so
            // slots that were not earned still show.
            spriteBatch.Draw(LevelPage.star[1], Vector2((_tweenObject.Location.X + 129) + x_max_diff, (296) + y_max_diff), null, Color.White, MathHelper.ToRadians(-13), Vector2(LevelPage.star[1].Width / 2, LevelPage.star[1].Height / 2), 0.6f, SpriteEffects.None, 0);
            spriteBatch.Draw(LevelPage.star[1], Vector2((_tweenObject.Location.X + 238) + x_max_diff, (253) + y_max_diff), null, Color.White, MathHelper.ToRadians(0), Vector2(LevelPage.star[1].Width / 2, LevelPage.star[1].Height / 2), 0.74f, SpriteEffects.None, 0);
            spriteBatch.Draw(LevelPage.star[1], Vector2((_tweenObject.Location.X + 347) + x_max_diff, (296) + y_max_diff), null, Color.White, MathHelper.ToRadians(16), Vector2(LevelPage.star[1].Width / 2, LevelPage.star[1].Height / 2), 0.6f, SpriteEffects.None, 0);
            spriteBatch.Draw(GamePlay.Instance._assets[31], Rectangle((int)_tweenObject.Location.X + 100 + x_max_diff - _scale[0], 520 + y_max_diff - _scale[0], 85 + 2 * _scale[0], 85 + 2 * _scale[0]), Color.White);
            spriteBatch.Draw(MainPage.Instance._fb_buttons[1], Rectangle((int)_tweenObject.Location.X + 100 + x_max_diff + 100 + 5, 520 + y_max_diff + 7, 70, 70), Color.White);
            spriteBatch.Draw(GamePlay.Instance._assets[33], Rectangle((int)_tweenObject.Location.X + 100 + x_max_diff + 200 - _scale[2], 520 + y_max_diff - _scale[2], 85 + 2 * _scale[2], 85 + 2 * _scale[2]), Color.White);

            spriteBatch.DrawString(Bitmap_Font, "LEVEL COMPLETED", Vector2((Device_Width - Bitmap_Font.MeasureString("LEVEL COMPLETED").Width * 0.9f) / 2 + _tweenObject.Location.X, 370 + y_extra_gap_orientation), Color.White, 0f, Vector2(0, 0), 0.9f, SpriteEffects.None, 0);

            // The Score and Best rows sit 50 px below the other offset items.
            y_max_diff = y_max_diff + 50;
            spriteBatch.DrawString(Bitmap_Font, "Score", Vector2(_tweenObject.Location.X + 140 + x_max_diff, Initial_YGap + 250 + y_max_diff),
                Color.White, 0f, Vector2(0, 0), 0.65f, SpriteEffects.None, 0);
            // Centres the value under its label: the x offset is half the label width at 0.65
            // scale minus the value width at 0.6 scale.
            spriteBatch.DrawString(Bitmap_Font, "" + currentScore, Vector2(_tweenObject.Location.X + 140 + x_max_diff + (Bitmap_Font.MeasureString("Score").Width * 0.65f - Bitmap_Font.MeasureString("" + currentScore).Width * 0.6f) / 2, Initial_YGap + 290 + y_max_diff),
                Color.White, 0f, Vector2(0, 0), 0.6f, SpriteEffects.None, 0);

            spriteBatch.DrawString(Bitmap_Font, "Best", Vector2(_tweenObject.Location.X + 280 + x_max_diff, Initial_YGap + 250 + y_max_diff),
                Color.White, 0f, Vector2(0, 0), 0.65f, SpriteEffects.None, 0);
            spriteBatch.DrawString(Bitmap_Font, "" + best_score, Vector2(_tweenObject.Location.X + 280 + x_max_diff + (Bitmap_Font.MeasureString("Best").Width * 0.65f - Bitmap_Font.MeasureString("" + best_score).Width * 0.6f) / 2, Initial_YGap + 290 + y_max_diff),
                Color.White, 0f, Vector2(0, 0), 0.6f, SpriteEffects.None, 0);


            for (int a = 0; a < starCount; a++)
            {
                _stars[a].Draw(spriteBatch, _tweenObject.Location);
            }

            // The coin counter and the flying coins ignore the tween offset, so they stay put
            // while the panel slides.
            spriteBatch.Draw(GamePlay.Instance._assets[2], Vector2(10, 10), Color.White);
            spriteBatch.DrawString(Bitmap_Font, "" + coinCount, Vector2(85, 32), ColorUpdate(255, 247, 214, 255), 0f, Vector2(0, 0), 0.75f, SpriteEffects.None, 0);
            if (_coins.Count > 0)
            {
                for (int a = 0; a < _coins.Count; a++)
                {
                    spriteBatch.Draw(_coins[a]._image, _coins[a].getPosition(),
                        null, _coins[a].getColor(), 0, new Vector2(_coins[a]._image.Width / 2, _coins[a]._image.Height / 2), _coins[a].getScale(), SpriteEffects.None, 0);
                }
            }

        }

        /// <summary>
        /// Per-frame order: settle check with star and coin animation, press animation, the action
        /// at the end of the slide-out, then tap handling.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (isLevelComplete == true)
            {
                // Exact comparison with 0, so these steps start only once the slide-in tween has
                // landed exactly there.
                if (_tweenObject.Location.X == 0)
                {
                    canDetectTouch = true;

                    for (int a = 0; a < starCount; a++)
                    {
                        _stars[a].Movement(gameTime);
                    }

                    if (!isStartCoins)
                    {
                        float time = 0;

                        // Each coin gets a parallel timeline: its scale goes up to 1.2 over 0.5 s
                        // and back to 1 over 1 s, while it moves to (47, 44) over 1.5 s. Starts
                        // are staggered by 0.2 s, e.g. the third coin starts at 0.4 s.
                        for (int a = 0; a < _coins.Count; a++)
                        {

                            Timeline.createParallel()
                                .beginParallel()
                                .beginSequence().push(Tween.to(_coins[a], Anim.SCALE, 0.5f).target(1.2f, 1.2f).ease(TweenEngine.TweenEquations.easeNone))
                                .push(Tween.to(_coins[a], Anim.SCALE, 1).target(1f, 1f).ease(TweenEngine.TweenEquations.easeNone)).end()
                                .push(Tween.to(_coins[a], Anim.POSITION_XY, 1.5f).target(47, 44).ease(TweenEngine.TweenEquations.easeInBack)).end()
                                .Delay(time).start(screenManager.tweenManager);
                            time += 0.2f;
                        }

                        isStartCoins = true;

                    }
                    else
                    {
                        for (int a = 0; a < _coins.Count; a++)
                        {
                            // A coin counts once its position equals (47, 44) exactly. It is
                            // removed and a steps back so the next coin is not skipped.
                            if (_coins[a].getPosition() == Vector2(47, 44))
                            {
                                _coin_sound.PlaySound();
                                coinCount++;
                                screenManager.tweenManager.killTarget(_coins[a]);
                                _coins.RemoveAt(a);
                                a--;
                            }

                            // Runs inside the loop, so it fires in the frame the last coin is
                            // removed, with a at -1; in later frames the empty list skips the
                            // loop. When no coins were given, it does not run here.
                            if (_coins.Count == 0)
                            {
                                MainPage.UpdateDatabaseInfo(5, MainPage.TotalCoins, 2, MainPage.TotalCoins);
                            }
                        }

                    }
                }
            }
            else
            {
                // Advances the pet animation by the elapsed milliseconds.
                _sad_panda.Update(gameTime.ElapsedGameTime.Milliseconds);
                if (_tweenObject.Location.X == 0)
                {
                    canDetectTouch = true;
                }

            }
            UpdateScale();
            // Slide-out finished: runs the pressed button's action once. Resetting ButtonNumber to
            // -1 stops it repeating while X stays at 600.
            if (_tweenObject.Location.X == 600)
            {
                switch (ButtonNumber)
                {
                    #region
                    case 0:
                        //Home 
                        ButtonNumber = -1;
                        IsHomeNextClicked = true;
                        screenManager.setCurrentScreen(MainPage.Instance, false, false);
                        break;
                    case 2:
                        //Next
                        IsHomeNextClicked = true;
                        ButtonNumber = -1;

                        screenManager.swapScreen();
                        screenManager.setCurrentScreen(LevelPage.Instance, false, false);
                        // Starts the feedback helper on every 50th level (50, 100 and so on) while
                        // setting index 2 is 0.
                        if (MainPage.settingArray[2] == 0 && GamePlay.levelNumber % 50 == 0)
                        {                           
                            FeedbackHelper.Default.Initialise(screenManager, true);
                        }
                        break;
                    case 1:
                        //Replay
                        ButtonNumber = -1;
                        IsHomeNextClicked = true;
                        // Swaps screens and restarts the level through GamePlay.ReInitialize.
                        screenManager.swapScreen();
                        GamePlay.Instance.ReInitialize();
                        break;
                    #endregion
                }
            }
            // Drains all pending gestures; only taps made while canDetectTouch is set are acted
            // on.
            while (TouchPanel.IsGestureAvailable)
            {
                gesture = TouchPanel.ReadGesture();
                if (gesture.GestureType == GestureType.Tap && canDetectTouch == true)
                {
                    // A tap on the ad area stops reading for this frame; any remaining gestures
                    // stay queued for the next Update.
                    if(screenManager.isClickOnAdd())
                        break;
                    
                    if (isLevelComplete == true)
                    {
                        #region
                        if (IsHomeNextClicked == false)
                        {
                            for (int a = 0; a < 3; a++)
                            {

                                // Hit rectangle for button a at 100 px steps, with press growth
                                // included, matching the drawn Home and Next buttons. The share
                                // button is drawn smaller (70 px at +205) than its 85 px hit area
                                // at +200.
                                if (screenManager.checkPoints(Rectangle((int)_tweenObject.Location.X + 100 + x_extra_gap_orientation + (a * 100) - _scale[a], 520 + y_extra_gap_orientation - _scale[a], 85 + 2 * _scale[a], 85 + 2 * _scale[a])))
                                {
                                    switch (a)
                                    {
                                        case 0:
                                            AudioManager.PlaySound("click");
                                            isScreenMove = false;
                                            ButtonNumber = a ;
                                            isClick[a] = true;
                                            IsButtonClicked = true;
                                            IsHomeNextClicked = true;
                                            break;
                                        // Opens a share dialog without setting IsHomeNextClicked,
                                        // so the panel stays and the other buttons remain
                                        // tappable.
                                        case 1:
                                             //-----Facebook Share link-----------
                                            //https://developers.facebook.com/docs/sharing/android

                                            var dialog = new Xamarin.Facebook.Share.Widget.ShareDialog(Activity1._instance);
                                            var builder = new Xamarin.Facebook.Share.Model.ShareLinkContent.Builder();
                                            builder.SetContentUrl(Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=com.example.petblast"));
                                            var content = builder.Build();
                                            dialog.Show(content);
                                            break;
                                        case 2:
                                            AudioManager.PlaySound("click");
                                            isScreenMove = false;
                                            ButtonNumber = a ;
                                            isClick[a] = true;
                                            IsButtonClicked = true;
                                            IsHomeNextClicked = true;
                                            break;
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        #region
                        if (IsHomeNextClicked == false)
                        {
                            // The first button hit wins because of the break below.
                            for (int a = 0; a < 2; a++)
                            {
                                if (screenManager.checkPoints(Rectangle((int)_tweenObject.Location.X + 120 + x_extra_gap_orientation + (a * 150) - _scale[a], 535 - _scale[a] + y_extra_gap_orientation, 85 + 2 * _scale[a], 85 + 2 * _scale[a])))
                                {
                                    AudioManager.PlaySound("click");
                                    isScreenMove = false;
                                    ButtonNumber = a ;
                                    isClick[a] = true;
                                    IsButtonClicked = true;
                                    IsHomeNextClicked = true;
                                    break;
                                }
                            }
                        }
                        #endregion
                    }
                }
            }
            base.Update(gameTime);
        }

    }
}
