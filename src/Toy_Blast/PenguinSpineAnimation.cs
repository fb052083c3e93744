// Stands in for the skeletal animation runtime's wrapper from the game's other project (no
// runtime is served): a skeleton drawn at an offset as its placeholder image "Spine\<name>".
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Shared;

namespace Penguin_Rescue
{
    internal class SpineAnimation : Toy_Blast.SpineAnimation
    {
        Vector2 offset;

        public SpineAnimation(Vector2 position, string name, int offsetX, int offsetY, bool loop) : base(name, loop)
        {
            offset = new Vector2(offsetX, offsetY);
        }

        public void UpdatePosition(GameTime gameTime)
        {
            Advance((float)gameTime.ElapsedGameTime.TotalSeconds);
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, ScreenManager screenManager, Vector2 position)
        {
            Draw(spriteBatch, screenManager, position + offset);
        }
    }
}
