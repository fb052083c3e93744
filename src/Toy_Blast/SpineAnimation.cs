// Stands in for the skeletal animation runtime the game drove its animated characters with (no
// runtime is served): a skeleton keeps its loop and time, and is drawn as its placeholder image
// "Spine\<name>".
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Shared;

namespace Toy_Blast
{
    internal class SpineAnimation
    {
        protected string name;
        protected bool loop;
        protected float time;
        Texture2D image;

        public SpineAnimation(string name, bool loop)
        {
            this.name = name;
            this.loop = loop;
        }

        /// <summary>
        /// Starts the current animation again.
        /// </summary>
        public void Initialize(bool loop)
        {
            this.loop = loop;
            time = 0;
        }

        public void SetAnimation(string animation, bool loop)
        {
            Initialize(loop);
        }

        public void UpdateSlow(GameTime gameTime)
        {
            Advance((float)gameTime.ElapsedGameTime.TotalSeconds / 2);
        }

        protected void Advance(float seconds)
        {
            time += seconds;
        }

        /// <summary>
        /// Drawn with its feet at the position. A looping animation bobs once a second; a single
        /// one grows in over half a second and then holds.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, ScreenManager screenManager, Vector2 position)
        {
            if (image == null)
            {
                image = screenManager.Content.Load<Texture2D>("Spine/" + name);
            }
            float scale = loop ? 1f + 0.05f * (float)Math.Sin(time * MathHelper.TwoPi) : Math.Min(1f, 0.2f + time * 1.6f);
            spriteBatch.Draw(image, position, null, Color.White, 0, new Vector2(image.Width / 2, image.Height), scale, SpriteEffects.None, 0);
        }
    }
}
