/*
 * A store overlay screen that is created lazily and then reused. Each frame it reads all queued
 * taps and tests them against six stacked button rectangles before the base screen updates.
 * Drawing dims the whole device area before the base draws.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Shared;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Input.Touch;

namespace Toy_Blast.Code_Files
{
    class BuyCoinsScreen : GameScreen
    {
        private static BuyCoinsScreen _instance;
        public static BuyCoinsScreen Instance
        {
            get
            {
                // The instance is built on first access and returned on every later call.
                if (_instance == null)
                {
                    _instance = new BuyCoinsScreen();
                }
                return _instance;
            }
        }
        public BuyCoinsScreen()
        {
            // Only taps are handled here.
            myGestureType = GestureType.Tap;
        }
        public override void ReInitialize()
        {
            base.ReInitialize();
        }

        public override void Update(GameTime gameTime)
        {
            // This loop drains every queued gesture in the current frame.
            while (TouchPanel.IsGestureAvailable)
            {
                gesture = TouchPanel.ReadGesture();
                if (gesture.GestureType == GestureType.Tap)
                {
                    // Six 129x50 rectangles sit 72 pixels apart, so i=0 starts at y 195 and i=5 at
                    // y 555.
                    for (int i = 0; i < 6; i++)
                    {
                        // The loop stops at the first rectangle for which checkPoints returns
                        // true.
                        if (screenManager.checkPoints(Rectangle(245, 195 + i * 72, 129, 50))) break;
                    }
                }
            }
         
            base.Update(gameTime);
        }
        private void ReturnFromStoreCallback(string productId, string receipt, bool iserror)
        {
            
        }
        public override void Draw(GameTime gameTime)
        {
            // Black at 0.7 alpha over the full device size darkens whatever is drawn beneath.
            spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black * 0.7f);
            base.Draw(gameTime);
        }
    }
}
