// Stands in for Xamarin.Android's Android.App.Activity and Android.OS.Bundle: the parts of an
// Android activity that the game's own activity and screens call.
using System;
using Microsoft.Xna.Framework;

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.App
{
    public class Activity
    {
        public Android.Content.Res.AssetManager Assets { get; } = new Android.Content.Res.AssetManager();

        // Android's part of creating an activity.
        internal void PerformCreate(Android.OS.Bundle bundle)
        {
            OnCreate(bundle);
        }

        protected virtual void OnCreate(Android.OS.Bundle bundle)
        {
        }

        // The game loop is the UI thread here, so the action runs at once.
        public void RunOnUiThread(Action action)
        {
            action();
        }

        public void StartActivity(Android.Content.Intent intent)
        {
            Console.WriteLine("StartActivity: " + intent.Action + " " + intent.Data);
        }

        // Shows the game's view on the phone's screen: the view takes touches from the touch screen.
        public void SetContentView(Game game)
        {
            game.Components.Add(new TouchScreen(game));
        }
    }
}
