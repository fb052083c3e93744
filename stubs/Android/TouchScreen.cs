// Stands in for the phone's touch screen. MonoGame's DesktopGL never fills the TouchPanel from the
// mouse, so a left-button press in the game window becomes a touch press, holding it a move and
// letting go a release (one new touch id per press), handed to MonoGame's internal
// TouchPanelState.AddEvent of the primary window, which also makes the gestures (Tap).
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Android
{
    class TouchScreen : GameComponent
    {
        private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        private bool _down;
        private int _id;

        public TouchScreen(Game game) : base(game)
        {
        }

        public override void Update(GameTime gameTime)
        {
            MouseState mouse = Mouse.GetState();
            bool pressed = mouse.LeftButton == ButtonState.Pressed;
            if (pressed && !_down)
            {
                Rectangle bounds = Game.Window.ClientBounds;
                if (mouse.X < 0 || mouse.Y < 0 || mouse.X >= bounds.Width || mouse.Y >= bounds.Height)
                {
                    return;
                }
                _id++;
                AddEvent(TouchLocationState.Pressed, mouse.Position.ToVector2());
            }
            else if (_down)
            {
                AddEvent(pressed ? TouchLocationState.Moved : TouchLocationState.Released, mouse.Position.ToVector2());
            }
            _down = pressed;
        }

        private void AddEvent(TouchLocationState state, Vector2 position)
        {
            object window = typeof(TouchPanel).GetField("PrimaryWindow", Hidden).GetValue(null);
            object panel = typeof(GameWindow).GetField("TouchPanelState", Hidden).GetValue(window);
            panel.GetType().GetMethod("AddEvent", Hidden, new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2) })
                .Invoke(panel, new object[] { _id, state, position });
        }
    }
}
