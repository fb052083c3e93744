using Microsoft.Xna.Framework;
using Shared;

namespace Toy_Blast
{
    /// <summary>
    /// The MonoGame game: a portrait 480 x 800 back buffer whose screens the ScreenManager runs.
    /// </summary>
    internal class Game1 : Game
    {
        public ScreenManager screenManager;

        public Game1(Activity1 activity)
        {
            var graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = GameScreen.Device_Width;
            graphics.PreferredBackBufferHeight = GameScreen.Device_Height;
            graphics.SupportedOrientations = DisplayOrientation.Portrait;
            Content.RootDirectory = "Content";
            IsMouseVisible = true;
            screenManager = new ScreenManager(this, activity);
            Components.Add(screenManager);
        }
    }
}
