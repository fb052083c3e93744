/*
 * Shows a modal "rate this game" prompt, kept as a single instance that is created on first
 * access. ReInitialize puts the panel 500 pixels above its resting spot and has the screen manager
 * tween it down with an overshooting ease. Update ignores taps until the tween reaches (0,0), then
 * either closes the screen and requests a review through FeedbackHelper, or just closes it. Draw
 * renders every element offset by the same tween location so they all slide in together.
 * Initialize must run before ReInitialize, because it creates the tween object.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Shared.Helpers;
using Toy_Blast;

namespace Shared
{
	internal class RatePopUp : GameScreen
	{
		private static RatePopUp _instance;

		/// <summary>
		/// Shared offset added to every drawn element; the screen manager's tween engine animates
		/// it.
		/// </summary>
		private TweenAccesors.TweenObject _tween;

		/// <summary>
		/// Keeps buttons inactive during the slide-in; ReInitialize clears it each time the popup
		/// is shown again.
		/// </summary>
		private bool can_touch_detect;

		public static RatePopUp Instance
		{
			get
			{
				if (RatePopUp._instance == null)
				{
					RatePopUp._instance = new RatePopUp();
				}
				return RatePopUp._instance;
			}
		}

		public override void Initialize()
		{
			this._tween = new TweenAccesors.TweenObject();
			base.Initialize();
		}

		public RatePopUp()
		{
			// The gesture loop in Update only acts on taps as well.
			this.myGestureType = GestureType.Tap;
		}

		public override void ReInitialize()
		{
			this.can_touch_detect = false;
			// Start 500 pixels above the rest position, which Update treats as exactly (0,0).
			this._tween.Location = new Vector2(0f, -500f);
			this._tween.Equation = TweenEngine.TweenEquations.easeOutBack;
			base.screenManager.UpdateTweenTarget(this._tween, 1, 1f, 0f);
			base.ReInitialize();
		}

		public override void Update(GameTime gameTime)
		{
			// Exact float comparison: taps only turn on once the tween reports exactly zero, and
			// the tween is then stopped so it cannot move the panel further.
			if (!this.can_touch_detect && this._tween.Location == new Vector2(0f, 0f))
			{
				this.can_touch_detect = true;
				base.screenManager.tweenManager.killTarget(this._tween);
			}
			// All queued gestures are read every frame, so taps made during the slide-in are
			// consumed and discarded rather than replayed later.
			while (TouchPanel.IsGestureAvailable)
			{
				this.gesture = TouchPanel.ReadGesture();
				if (this.gesture.GestureType == GestureType.Tap && this.can_touch_detect)
				{
					// This box is the "rate now" button: Draw places it at y 540 - 90 = 450, and
					// the "may be later" box below is at 615 - 90 = 525. Break stops reading
					// gestures once the screen has been swapped.
					if (base.screenManager.checkPoints(new Rectangle((GameScreen.Device_Width - 160) / 2, 450, 160, 60)))
					{
						base.screenManager.swapScreen();
						FeedbackHelper.Default.Review();
						break;
					}
					if (base.screenManager.checkPoints(new Rectangle((GameScreen.Device_Width - 160) / 2, 525, 160, 60)))
					{
						base.screenManager.swapScreen();
						break;
					}
				}
			}
			base.Update(gameTime);
		}

		public override void Draw(GameTime gameTime)
		{
			this.spriteBatch.Draw(base.screenManager.blank, new Rectangle(0, 0, GameScreen.Device_Width, GameScreen.Device_Height), Color.Black * 0.8f);
			// Moves the whole layout up by 90 pixels; the hit boxes in Update hard-code the
			// already-lifted y values.
			int panelLift = 90;
			this.spriteBatch.Draw(GamePlay.Instance.SpriteArray[20], new Vector2((GameScreen.Device_Width - GamePlay.Instance.SpriteArray[20].Width) / 2, (GameScreen.Device_Height - GamePlay.Instance.SpriteArray[20].Height) / 2 - panelLift) + this._tween.Location, Color.White);
			// The title is drawn at half scale and centred in a 277-pixel band that starts 118
			// pixels into the panel: x = panel left + 118 + (277 - scaled width) / 2.
			this.spriteBatch.DrawString(GameScreen.gameFont, "Enjoying Pet Blast?", new Vector2((GameScreen.Device_Width - GamePlay.Instance.SpriteArray[20].Width) / 2 + (118f + (277f - 0.5f * GameScreen.gameFont.MeasureString("Enjoying Pet Blast?").X) / 2f), (GameScreen.Device_Height - GamePlay.Instance.SpriteArray[20].Height) / 2 + 85 - panelLift) + this._tween.Location, Color.White, 0f, new Vector2(0f, 0f), 0.5f, SpriteEffects.None, 0f);
			// Each '#' in the feedback message starts a new line.
			string[] messageLines = FeedbackHelper.Default.Message.Split(new char[]
			{
				'#'
			});
			for (int i = 0; i < messageLines.Length; i++)
			{
				// Lines are 21 pixels apart, starting at y 410 - 90 = 320 regardless of panel
				// height, and centred in a 300-pixel band at 0.35 scale.
				this.spriteBatch.DrawString(GameScreen.gameFont, messageLines[i], new Vector2((GameScreen.Device_Width - GamePlay.Instance.SpriteArray[20].Width) / 2 + (118f + (300f - 0.35f * GameScreen.gameFont.MeasureString(messageLines[i]).X) / 2f), 410 + i * 21 - panelLift) + this._tween.Location, Color.White, 0f, new Vector2(0f, 0f), 0.35f, SpriteEffects.None, 0f);
			}
			// Index 1 labels the upper button and index 0 the lower one.
			string[] buttonLabels = new string[]
			{
				"may be later",
				"rate now"
			};
			// Only the button's y follows the tween, truncated to an int for the Rectangle.
			this.spriteBatch.Draw(GamePlay.Instance.SpriteArray[16], new Rectangle((GameScreen.Device_Width - 160) / 2, 540 + (int)this._tween.Location.Y - panelLift, 160, 60), Color.White);
			this.spriteBatch.DrawString(GameScreen.gameFont, buttonLabels[1], new Vector2((GameScreen.Device_Width - 0.55f * GameScreen.gameFont.MeasureString(buttonLabels[1]).X) / 2f, 548 - panelLift) + this._tween.Location, Color.Black, 0f, new Vector2(0f, 0f), 0.55f, SpriteEffects.None, 0f);
			this.spriteBatch.Draw(GamePlay.Instance.SpriteArray[17], new Rectangle((GameScreen.Device_Width - 160) / 2, 615 + (int)this._tween.Location.Y - panelLift, 160, 60), Color.White);
			this.spriteBatch.DrawString(GameScreen.gameFont, buttonLabels[0], new Vector2((GameScreen.Device_Width - 0.5f * GameScreen.gameFont.MeasureString(buttonLabels[0]).X) / 2f, 625 - panelLift) + this._tween.Location, Color.Black, 0f, new Vector2(0f, 0f), 0.5f, SpriteEffects.None, 0f);
			base.Draw(gameTime);
		}
	}
}
