using Android.Content;
using Toy_Blast;

namespace Shared.Helpers
{
    /// <summary>
    /// Asks the player to rate the game and opens its store page.
    /// </summary>
    internal class FeedbackHelper
    {
        public static readonly FeedbackHelper Default = new FeedbackHelper();
        public const string STORE_PAGE = "market://details?id=com.example.petblast";
        public string Message = "If you enjoy playing,#please take a moment#to rate us. Thanks!";

        public void Initialise(ScreenManager screenManager, bool show)
        {
            if (show)
            {
                screenManager.setCurrentScreen(RatePopUp.Instance, true, false);
            }
        }

        /// <summary>
        /// Opens the store page; a player who has rated is not asked again (settingArray[2]).
        /// </summary>
        public void Review()
        {
            MainPage.settingArray[2] = 1;
            MainPage.UpdateDatabaseInfo(12, 1, 1, MainPage.TotalCoins);
            Activity1._instance.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(STORE_PAGE)));
        }
    }
}
