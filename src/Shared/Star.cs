/*
 * Animates one summary star. Movement, called once per update, counts down the delay and then the
 * growth frames. Draw shows the star shrinking from twice its scale down to its scale while it
 * fades in.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Shared
{
    /// <summary>
    /// An earned star on the summary screen: after its delay (in updates) it drops in from twice
    /// its size onto its place.
    /// </summary>
    internal class Star
    {
        private const int GROW_FRAMES = 15;
        private Vector2 position;
        private readonly float scale, rotation;
        private int delay, frame;

        public Star(Vector2 position, float scale, float rotation, int delay)
        {
            this.position = position;
            this.scale = scale;
            this.rotation = rotation;
            Reset(delay, 0);
        }

        public void Reset(int delay, int number)
        {
            this.delay = delay;
            frame = 0;
        }

        public void SetPosition(float x, float y)
        {
            position = new Vector2(x, y);
        }

        public void Movement(GameTime gameTime)
        {
            // The delay counts updates, not time.
            if (delay > 0)
            {
                delay--;
            }
            else if (frame < GROW_FRAMES)
            {
                frame++;
                if (frame == GROW_FRAMES)
                {
                    // The sound plays once, on the update where the growth ends.
                    AudioManager.PlaySound("star_earn");
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 offset)
        {
            if (delay > 0)
            {
                return;
            }
            Texture2D image = LevelPage.star[0];
            // Frame 0 gives twice the scale at alpha 0, frame 5 gives 1.67 times the scale at
            // alpha 0.33, and frame 15 gives the star's own scale at full opacity.
            float current = scale * (2f - (float)frame / GROW_FRAMES);
            spriteBatch.Draw(image, position + offset, null, Color.White * ((float)frame / GROW_FRAMES), rotation,
                new Vector2(image.Width / 2, image.Height / 2), current, SpriteEffects.None, 0);
        }
    }
}
