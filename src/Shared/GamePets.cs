// Stands in for the skeletal animation runtime's pet characters (no runtime is served): a pet
// skeleton with its loop and time, drawn as its placeholder image "Spine\<name>".
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Toy_Blast;

namespace Shared
{
    internal class GamePets : Toy_Blast.SpineAnimation
    {
        public GamePets(string name) : base(name, true)
        {
        }

        public string ToyName()
        {
            return name;
        }

        /// <summary>
        /// Back to the idle animation.
        /// </summary>
        public void Initialize()
        {
            SetAnimation("animation", true);
        }

        public void SetAnimation(string animation, int track, bool loop)
        {
            SetAnimation(animation, loop);
        }

        public void Update(int milliseconds)
        {
            Advance(milliseconds / 1000f);
        }

        public void Draw(SpriteBatch spriteBatch, float x, float y)
        {
            Draw(spriteBatch, GamePlay.Instance.screenManager, new Vector2(x, y));
        }
    }
}
