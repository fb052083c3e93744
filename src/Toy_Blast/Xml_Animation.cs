using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Shared;

namespace Toy_Blast
{
    /// <summary>
    /// Frame animation over the sprite frames NAME_1, NAME_2, ... of the atlas. row and col give
    /// the board cell it plays on; finished is set once the last frame has shown. A slow one
    /// holds each frame for four updates, a fast one for two.
    /// </summary>
    internal class Xml_Animation
    {
        public int row, col;
        public bool finished;
        bool loop, slow;
        int frame, tick;
        List<SpriteReader.SpriteFrame> frames = new List<SpriteReader.SpriteFrame>();

        public Xml_Animation(int row, int col, string name, bool loop, bool slow = true)
        {
            this.row = row;
            this.col = col;
            this.loop = loop;
            this.slow = slow;
            for (int i = 1; GamePlay._sprites.ContainsKey(name + "_" + i); i++)
            {
                frames.Add(GamePlay._sprites[name + "_" + i]);
            }
        }

        public void Update()
        {
            if (frames.Count == 0 || (finished && !loop) || ++tick < (slow ? 4 : 2))
            {
                return;
            }
            tick = 0;
            if (++frame == frames.Count)
            {
                finished = true;
                frame = loop ? 0 : frames.Count - 1;
            }
        }

        public void Draw(SpriteBatch spriteBatch, float rotation, Vector2 position, float scale)
        {
            if (frames.Count == 0)
            {
                return;
            }
            SpriteReader.SpriteFrame sprite = frames[frame];
            spriteBatch.Draw(LevelPage.Instance._textures[12], position, sprite._source, Color.White, sprite.angle + rotation, sprite.center, scale, SpriteEffects.None, 0);
        }
    }
}
