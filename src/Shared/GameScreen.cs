using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using MonoGame.Extended.BitmapFonts;

namespace Shared
{
    /// <summary>
    /// Base of every screen. The ScreenManager sets spriteBatch and screenManager, calls
    /// Initialize and LoadContent once at start, and ReInitialize each time the screen is shown.
    /// </summary>
    internal abstract class GameScreen
    {
        public SpriteBatch spriteBatch;
        public ScreenManager screenManager;
        public static int Device_Width = 480, Device_Height = 800;
        public static SpriteFont gameFont;
        public static BitmapFont Bitmap_Font, NEW_FONT;
        public GestureType myGestureType = GestureType.Tap;
        public GestureSample gesture;
        public bool isTopAddAvailable, isBottomAddAvailable, isServerAddAvailable;
        public bool IsButtonClicked;
        public int ButtonNumber = -1;
        public float Text_Scaling = 1f;

        protected Vector2 Vector2(float x, float y)
        {
            return new Vector2(x, y);
        }

        protected Rectangle Rectangle(int x, int y, int width, int height)
        {
            return new Rectangle(x, y, width, height);
        }

        protected Color ColorUpdate(int red, int green, int blue, int alpha)
        {
            return new Color(red, green, blue, alpha);
        }

        // Asset names are written with '\\' as on the phone; the content folder uses '/'.
        public T LoadAsset<T>(string name)
        {
            return screenManager.Content.Load<T>(name.Replace('\\', '/'));
        }

        public virtual void Initialize() { }

        public virtual void ReInitialize()
        {
            TouchPanel.EnabledGestures = myGestureType;
            SetAdRectangle();
        }

        public virtual void LoadContent() { }

        public virtual void UpdateConfiguration() { }

        public virtual void SetAdRectangle() { }

        public virtual void Update(GameTime gameTime) { }

        public virtual void Draw(GameTime gameTime) { }
    }
}
