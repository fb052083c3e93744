using Android.App;
using Android.Gms.Ads;
using Android.OS;
using Microsoft.Xna.Framework.Graphics;
using Shared;

namespace Toy_Blast
{
    /// <summary>
    /// The launcher activity: it creates and runs the game, and it listens to the rewarded video.
    /// </summary>
    internal class Activity1 : Activity, IRewardedVideoAdListener
    {
        public const int FREE_COINS = 20;
        public static Activity1 _instance;
        // Set before a rewarded video that pays coins; otherwise the video pays extra moves.
        public static bool free_coins;
        public Texture2D profilePicture;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            _instance = this;
            Game1 game = new Game1(this);
            SetContentView(game);
            game.Run();
        }

        public void OnRewarded(IRewardItem reward)
        {
            ScreenManager screenManager = GamePlay.Instance.screenManager;
            if (free_coins)
            {
                free_coins = false;
                MainPage.TotalCoins += FREE_COINS;
                MainPage.UpdateDatabaseInfo(5, MainPage.TotalCoins, 2, MainPage.TotalCoins);
            }
            else if (screenManager.CurrentScreen == BuyScreen.Instance || screenManager.CurrentScreen == RewardVideoPopUp.Instance)
            {
                GamePlay.moves = 5;
                GamePlay.is_user_rewarded = true;
                GamePlay.Instance.canDetectTouch = true;
                screenManager.swapScreen();
            }
        }

        public void OnRewardedVideoAdClosed()
        {
            ScreenManager.can_load_reward_video = true;
        }
    }
}
