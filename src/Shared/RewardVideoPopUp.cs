/*
 * Shows a popup that offers a rewarded video, kept as a single instance that is created on first
 * access. ReInitialize rewinds the icon animation and tweens the content down from 500 pixels
 * above. Update advances a 16-frame "videonex" sprite animation and handles taps. A tap on the
 * icon asks the screen manager to show the rewarded video on the Android UI thread, and a tap on
 * the close texture tells GamePlay the user closed it without a reward. Draw dims the screen and
 * offsets the panel, icon and close texture by the tween.
 */
using Android.App;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using System;
using Toy_Blast;

namespace Shared
{
	internal class RewardVideoPopUp : GameScreen
	{
		private static RewardVideoPopUp _instance;

		private TweenAccesors.TweenObject _tween;

		/// <summary>
		/// Counts Update calls between animation steps.
		/// </summary>
		private int delay;

		private int video_frame;

		public static RewardVideoPopUp Instance
		{
			get
			{
				if (RewardVideoPopUp._instance == null)
				{
					RewardVideoPopUp._instance = new RewardVideoPopUp();
				}
				return RewardVideoPopUp._instance;
			}
		}

		public RewardVideoPopUp()
		{
			this.isBottomAddAvailable = true;
			this.isTopAddAvailable = true;
			this.isServerAddAvailable = false;
			this.myGestureType = GestureType.Tap;
		}

		public override void Initialize()
		{
			this._tween = new TweenAccesors.TweenObject();
			base.Initialize();
		}

		public override void ReInitialize()
		{
			// Restart the icon animation from its first frame; delay is not reset.
			this.video_frame = 1;
			this._tween.Location = new Vector2(0f, -500f);
			this._tween.Equation = TweenEngine.TweenEquations.easeOutBack;
			base.screenManager.UpdateTweenTarget(this._tween, 1, 1f, 0f);
			base.ReInitialize();
		}

		public override void Draw(GameTime gameTime)
		{
			this.spriteBatch.Draw(base.screenManager.blank, new Rectangle(0, 0, GameScreen.Device_Width, GameScreen.Device_Height), Color.Black * 0.7f);
			// Drawn with its origin at its own centre, so it sits at screen centre plus the tween
			// offset.
			this.spriteBatch.Draw(GamePlay.Instance.SpriteArray[34], new Vector2(GameScreen.Device_Width / 2, GameScreen.Device_Height / 2) + this._tween.Location, null, Color.White, 0f, new Vector2(GamePlay.Instance.SpriteArray[34].Width / 2, GamePlay.Instance.SpriteArray[34].Height / 2), 1f, SpriteEffects.None, 0f);
			// Source rectangle, rotation and origin come from the sprite entry for the current
			// frame, drawn at 0.7 scale.
			this.spriteBatch.Draw(GamePlay.Instance.SpriteArray[22], new Vector2(GameScreen.Device_Width / 2, 530f + this._tween.Location.Y), GamePlay._sprites["videonex" + this.video_frame]._source, Color.White, GamePlay._sprites["videonex" + this.video_frame].angle, GamePlay._sprites["videonex" + this.video_frame].center, 0.7f, SpriteEffects.None, 0f);
			// The close hit box in Update uses the same (370, 310) without the tween offset, so it
			// lines up only once the slide-in is done.
			this.spriteBatch.Draw(LevelPage.Instance._textures[10], new Vector2(370f, 310f + this._tween.Location.Y), Color.White);
			base.Draw(gameTime);
		}

		public override void Update(GameTime gameTime)
		{
			// delay goes 0, 1, 2, so the frame advances on every third Update, and the frame after
			// 16 wraps to 1.
			if (this.delay < 2)
			{
				this.delay++;
			}
			else
			{
				this.delay = 0;
				if (this.video_frame < 16)
				{
					this.video_frame++;
				}
				else
				{
					this.video_frame = 1;
				}
			}
			while (TouchPanel.IsGestureAvailable)
			{
				this.gesture = TouchPanel.ReadGesture();
				if (this.gesture.GestureType == GestureType.Tap)
				{
					// The hit box size follows the current frame's size at the 0.7 draw scale, so
					// it changes as the animation plays.
					int hitWidth = (int)(GamePlay._sprites["videonex" + this.video_frame]._source.Width * 0.7f);
					int hitHeight = (int)(GamePlay._sprites["videonex" + this.video_frame]._source.Height * 0.7f);
					// Horizontally centred with its top fixed at y 480.
					if (base.screenManager.checkPoints(new Rectangle((GameScreen.Device_Width - hitWidth) / 2, 480, hitWidth, hitHeight)))
					{
						// RunOnUiThread hands the call to the Android UI thread; break stops
						// reading further gestures this frame.
						base.screenManager._activiy.RunOnUiThread(base.screenManager.ShowRewardedVideo);
						break;
					}
					if (base.screenManager.checkPoints(new Rectangle(370, 310, LevelPage.Instance._textures[10].Width, LevelPage.Instance._textures[10].Height)))
					{
						GamePlay.Instance.UserClosedVideoWithoutReward();
						break;
					}
				}
			}
			base.Update(gameTime);
		}
	}
}
