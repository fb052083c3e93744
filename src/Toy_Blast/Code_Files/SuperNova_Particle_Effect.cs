/*
 * Sends eight pieces out from one point, each aimed into its own eighth of a circle plus a random
 * turn of up to one radian, at 80 to 199 pixels a second; Update moves them and pulls them
 * downward, reporting done after 0.6 s, and Draw fades and spins them.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Shared;

namespace Toy_Blast.Code_Files
{
    /// <summary>
    /// A burst of small copies of sprite name flying out from position and fading in 0.6 s.
    /// </summary>
    internal class SuperNova_Particle_Effect
    {
        Vector2[] position = new Vector2[8], speed = new Vector2[8];
        SpriteReader.SpriteFrame frame;
        float time;

        public SuperNova_Particle_Effect(string name, Vector2 position)
        {
            // A name missing from the atlas leaves frame null, so Draw shows nothing while Update
            // still runs out its 0.6 s.
            GamePlay._sprites.TryGetValue(name, out frame);
            for (int i = 0; i < 8; i++)
            {
                double angle = i * Math.PI / 4 + MainPage.ran.NextDouble();
                this.position[i] = position;
                speed[i] = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) * MainPage.ran.Next(80, 200);
            }
        }

        public bool Update(float seconds)
        {
            time += seconds;
            for (int i = 0; i < 8; i++)
            {
                position[i] += speed[i] * seconds;
                speed[i].Y += 400 * seconds;
            }
            return time > 0.6f;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (frame == null)
            {
                return;
            }
            for (int i = 0; i < 8; i++)
            {
                // Scaled so every piece is 12 pixels wide (a 48-pixel frame draws at 0.25); alpha
                // falls from 1 to 0, so at 0.3 s it is 0.5.
                spriteBatch.Draw(LevelPage.Instance._textures[11], position[i], frame._source, Color.White * (1 - time / 0.6f), frame.angle + time * 8, frame.center, 12f / frame._source.Width, SpriteEffects.None, 0);
            }
        }
    }
}
