/*
 * Runs the episode map screen: it shows one episode's level buttons at hand-placed positions over
 * a per-episode background, moves a player avatar to the newest unlocked level, and opens a
 * pre-level panel with goals, stars and power-up toggles before switching to GamePlay. The screen
 * is a lazily created singleton. Initialize and LoadContent set up tweens, animations and
 * textures. ReInitialize then picks the episode that holds MainPage.LevelNumber and calls
 * ReInitializeNew, which fills _levelPositions and loads the background. Each Update reads touch
 * gestures in updateLevel, which may record a tap, and checkTapping resolves that tap against the
 * level buttons in the same frame. actualLevel, initialNumber_of_page, Max_Level and
 * _levelPositions are shared by drawing, hit testing and the automatic panel opening, so they must
 * be changed together.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TweenEngine;
using TweenAccesors;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Content;
using System.IO;
using Android.Content.Res;
using Toy_Blast;
using Penguin_Rescue;
using Android.Content;
using MonoGame.Extended.BitmapFonts;
using Android.App;

namespace Shared
{
	/// <summary>
	/// Screen for choosing a level within an episode. Only one instance exists, reached through
	/// Instance, so its fields keep their values between visits and are reset in ReInitialize
	/// rather than by construction.
	/// </summary>
	internal sealed class LevelPage : GameScreen
	{
		/// <summary>
		/// Private so that Instance is the only way to create the screen. Turns off the three ad
		/// flags this screen inherits from GameScreen.
		/// </summary>
		private LevelPage ()
        {
            isTopAddAvailable = false;
            isBottomAddAvailable = false;
            isServerAddAvailable = false;
		}
        /// <summary>
        /// Holds MainPage.LevelNumber after ReInitialize; ReInitializeNew then narrows it to the
        /// 1-based slot of that level inside its own episode, capped at Max_Level. Drawing and the
        /// avatar marker index _levelPositions with actualLevel - 1, so it must be at least 1 by
        /// then.
        /// </summary>
        public static int actualLevel = 0;
        /// <summary>
        /// Vertical offset added to every level position when drawing and hit testing; ReInitialize
        /// and ReInitializeNew both leave it at 0.
        /// </summary>
        private float CurrentYCord;
		/// <summary>
		/// Base size of a level button's tap box in checkTapping, which widens it by 12 and
		/// heightens it by 8.
		/// </summary>
		private int button_height = 35, button_width = 35;
		/// <summary>
		/// Shared texture slots filled from outside this class; LoadContent reads slot 15 as the
		/// default avatar, so that slot must be set before LoadContent runs.
		/// </summary>
		public Texture2D[] _textures = new Texture2D[16];
        
        /// <summary>
        /// Screen positions of the current page's level buttons, first level first. DrawLevel and
        /// checkTapping read indexes 0 to Max_Level - 1, so the chosen page must supply at least
        /// Max_Level points.
        /// </summary>
        private List<Vector2> _levelPositions = new List<Vector2>();
		/// <summary>
		/// A tap on empty map area is stored here by updateLevel and consumed by checkTapping later
		/// in the same Update.
		/// </summary>
		private Vector2 tappingPosition;
		private bool isTap;
		/// <summary>
		/// Scale of the avatar picture; reset to 0.65 on each ReInitialize and recalculated when a
		/// profile picture is used.
		/// </summary>
		private float ICON_SCALE = 0.65f;

		private int tempLevelNumber;
		private Penguin_Rescue.SpineAnimation _video_ad;
		/// <summary>
		/// Level count of each episode, one entry per episode in order. Episode n uses layout page
		/// (n - 1) % 16, and the entries follow that 16-page cycle, so each count fits within the
		/// points its page defines; a new entry must not exceed its page's point count. For
		/// example, level 60 falls in episode 3 because the running totals are 25, 55, 69.
		/// </summary>
		int[] _level_per_episode = new int[] {25,30,14,22,23,24,24,24,18,18,
			13,20,12,24,11,23,25,30,14,22,23,24,24,24,18,18,
			13,20,12,24,11,23,25,30,14,22,23,24,24,24,18,18,
			13,20,12,24,11,23,25,30,14,22,23,24,24,18};
		private int episode_number;
		private static LevelPage levelPage;
		public Texture2D textCoin;

        private int TotalStars;
		private Texture2D textIcon;
		int bossDelay = 0;
		private float rotation;
		/// <summary>
		/// True while the pre-level panel is open; it switches Draw, Update and tap handling over
		/// to that panel.
		/// </summary>
		public bool isPlayScreen;
		/// <summary>
		/// Global level number shown in the panel and started by the play button, computed as
		/// initialNumber_of_page plus the slot within the episode.
		/// </summary>
		public int calculateLevel;

		/// <summary>
		/// These three arrays are indexed 0 to 2 in the order Rotor, Bomb, Collect_Color_Blast used
		/// by the panel: the remaining count, whether the power is chosen for the next start, and
		/// whether it has been unlocked.
		/// </summary>
		public int[] _power_count = new int[3];
		public bool[] selected_power = new bool[3];
		public bool[] is_active_power = new bool[3];


		/// <summary>
		/// Counts from 0 to 23 and wraps back to 0 on each Update.
		/// </summary>
		private int animateIndex = 0;
		/// <summary>
		/// End point of the avatar tween; gestures are handled only once _icon_move.Location equals
		/// this exact vector.
		/// </summary>
		private Vector2 iconFinal;
		private Xml_Animation _current_level_anim;
		/// <summary>
		/// Moves the avatar from the previous level's button to the current one.
		/// </summary>
		private TweenAccesors.TweenObject _icon_move = null;
		/// <summary>
		/// Drives the pre-level panel. Its Location is added to every panel element, and its X is
		/// also added to several scales, so X should stay at 0 for normal sizes.
		/// </summary>
		private TweenAccesors.TweenObject _tweenObject = null;
		/// <summary>
		/// Direction and current value of the play button pulse run by UpdateButton.
		/// </summary>
		private bool up = false;
		private float _scale_button;
		/// <summary>
		/// Set when the avatar starts moving to the newest level; once it arrives, Update opens the
		/// panel for that level automatically and clears the flag.
		/// </summary>
		private bool is_first_time = false;
		private int play_button_y = 600;
		private Point _close_button_position = new Point(375, 170);

		/// <summary>
		/// Set to true when the play button leaves this screen for GamePlay; nothing in this class
		/// clears it.
		/// </summary>
		internal static bool camefromLevelPage = false;
		/// <summary>
		/// 1-based episode currently shown, between 1 and _level_per_episode.Length.
		/// </summary>
		private int current_episode = 0;
		private Texture2D _title_back;
		private Texture2D _button;
		private float icon_transparency;
		private Texture2D _backGround;
        /// <summary>
        /// Number of levels on the shown episode; ReInitializeNew overwrites it from
        /// _level_per_episode.
        /// </summary>
        private int Max_Level = 210;
        /// <summary>
        /// Count of levels in all earlier episodes; adding a 1-based slot to it gives the global
        /// level number.
        /// </summary>
        int initialNumber_of_page = 0;
        /// <summary>
        /// Sum of _level_per_episode, filled in Initialize; ReInitializeNew caps actualLevel to it.
        /// </summary>
        int Total_Levels_Currently_Available = 0;
		/// <summary>
		/// Static pair of star textures used by the panel: index 1 is drawn for every slot, and
		/// index 0 is drawn over it for each earned star.
		/// </summary>
		public static Texture2D[] star = new Texture2D[2];
		private Texture2D _level_button;

		private Color _bak_goal = new Color (54,23,15);
		private float level_button_scale = 0.4f;
		/// <summary>
		/// Creates the single instance on first access and returns the same one afterwards.
		/// </summary>
		public static LevelPage Instance
        {
            get
            {
                if (levelPage == null)
                {
                    levelPage = new LevelPage();
                }
                return levelPage;
            }
        }
		/// <summary>
		/// Spine animation drawn at _ballon_position each frame; ReInitialize places it at a random
		/// X up to 100 pixels beyond either side, at half the screen height.
		/// </summary>
		public Toy_Blast.SpineAnimation _balloon;
		public Vector2 _ballon_position;
		/// <summary>
		/// Creates the two tween objects, resets layout values, totals the level table, and builds
		/// the ad and level-marker animations. It also hands a second ad animation to
		/// GamePlay.Instance, so GamePlay's field is replaced whenever this runs.
		/// </summary>
		public override void Initialize ()
		{
			_tweenObject = new TweenObject ();
			_icon_move = new TweenObject ();
			UpdateConfiguration ();
			// Reset before summing so a second Initialize does not double the total.
			Total_Levels_Currently_Available = 0;
			for (int i = 0; i < _level_per_episode.Length; i++) {
				Total_Levels_Currently_Available += _level_per_episode [i];
			}
			_video_ad = new Penguin_Rescue.SpineAnimation (new Vector2(0,0),"lihe",0, 0, true);
			GamePlay.Instance._video_ad = new Penguin_Rescue.SpineAnimation (new Vector2(0,0),"lihe2",0, 0, true);
			_current_level_anim = new Xml_Animation(5,4,"currentLevelMarker_0",true,false);
			base.Initialize ();

		}
		/// <summary>
		/// Fills _levelPositions with the hand-placed button points for one layout page. The
		/// argument is 0-based and is shifted to 1 to 16 for the checks; any other value leaves the
		/// list empty. Each branch returns, so at most one page is loaded, and points are stored in
		/// level order.
		/// </summary>
		private void AddLevelPositions(int currentPage)
		{
			currentPage++;
			// Cleared first so no points from the previous page remain.
			_levelPositions.Clear();
			// Page 16 holds 23 points, one for each level of the episodes that use it.
			if(currentPage == 16){
				_levelPositions.Add( new Vector2(183, 671));
				_levelPositions.Add( new Vector2(166, 618));
				_levelPositions.Add( new Vector2(198, 568));
				_levelPositions.Add( new Vector2(257, 545));
				_levelPositions.Add( new Vector2(325, 539));

				_levelPositions.Add( new Vector2(393, 521));
				_levelPositions.Add( new Vector2(443, 487));
				_levelPositions.Add( new Vector2(416, 433));
				_levelPositions.Add( new Vector2(349, 418));
				_levelPositions.Add( new Vector2(286, 412));

				_levelPositions.Add( new Vector2(222, 403));
				_levelPositions.Add( new Vector2(180, 368));
				_levelPositions.Add( new Vector2(210, 321));
				_levelPositions.Add( new Vector2(274, 303));
				_levelPositions.Add( new Vector2(342, 298));

				_levelPositions.Add( new Vector2(405, 293));
				_levelPositions.Add( new Vector2(458, 271));
				_levelPositions.Add( new Vector2(437, 221));
				_levelPositions.Add( new Vector2(378, 209));
				_levelPositions.Add( new Vector2(313, 203));

				_levelPositions.Add( new Vector2(249, 200));
				_levelPositions.Add( new Vector2(190, 180));
				_levelPositions.Add( new Vector2(189, 119));
				return;
			}
			// Page 15 holds 11 points.
			if(currentPage == 15){

				_levelPositions.Add( new Vector2(198, 659));
				_levelPositions.Add( new Vector2(201, 598));
				_levelPositions.Add( new Vector2(243, 545));
				_levelPositions.Add( new Vector2(298, 507));
				_levelPositions.Add( new Vector2(340, 453));

				_levelPositions.Add( new Vector2(375, 395));
				_levelPositions.Add( new Vector2(363, 334));
				_levelPositions.Add( new Vector2(319, 290));
				_levelPositions.Add( new Vector2(290, 239));
				_levelPositions.Add( new Vector2(263, 187));

				_levelPositions.Add( new Vector2(231, 133));
				return;
			}
			// Page 14 holds 24 points.
			if(currentPage == 14){

				_levelPositions.Add( new Vector2(198, 671));
				_levelPositions.Add( new Vector2(224, 610));
				_levelPositions.Add( new Vector2(283, 568));
				_levelPositions.Add( new Vector2(363, 559));
				_levelPositions.Add( new Vector2(433, 531));

				_levelPositions.Add( new Vector2(417, 459));
				_levelPositions.Add( new Vector2(357, 413));
				_levelPositions.Add( new Vector2(280, 419));
				_levelPositions.Add( new Vector2(202, 433));
				_levelPositions.Add( new Vector2(174, 489));

				_levelPositions.Add( new Vector2(143, 545));
				_levelPositions.Add( new Vector2(33, 512));
				_levelPositions.Add( new Vector2(90, 462));
				_levelPositions.Add( new Vector2(92, 400));
				_levelPositions.Add( new Vector2(37, 357));

				_levelPositions.Add( new Vector2(87, 237));
				_levelPositions.Add( new Vector2(160, 209));
				_levelPositions.Add( new Vector2(222, 256));
				_levelPositions.Add( new Vector2(293, 300));
				_levelPositions.Add( new Vector2(378, 298));

				_levelPositions.Add( new Vector2(408, 243));
				_levelPositions.Add( new Vector2(342, 207));
				_levelPositions.Add( new Vector2(284, 180));
				_levelPositions.Add( new Vector2(219, 137));

				return;
				
			}
			// Page 13 holds 12 points.
			if(currentPage == 13){
				_levelPositions.Add( new Vector2(193, 654));
				_levelPositions.Add( new Vector2(196, 578));
				_levelPositions.Add( new Vector2(234, 513));
				_levelPositions.Add( new Vector2(298, 477));
				_levelPositions.Add( new Vector2(378, 456));

				_levelPositions.Add( new Vector2(428, 413));
				_levelPositions.Add( new Vector2(390, 365));
				_levelPositions.Add( new Vector2(266, 300));
				_levelPositions.Add( new Vector2(240, 251));
				_levelPositions.Add( new Vector2(263, 193));

				_levelPositions.Add( new Vector2(293, 143));
				_levelPositions.Add( new Vector2(243, 103));
				return;
			}
			// Page 12 holds 20 points.
			if(currentPage == 12){
				_levelPositions.Add( new Vector2(193, 672));
				_levelPositions.Add( new Vector2(207, 613));
				_levelPositions.Add( new Vector2(280, 592));
				_levelPositions.Add( new Vector2(355, 590));
				_levelPositions.Add( new Vector2(425, 566));

				_levelPositions.Add( new Vector2(427, 493));
				_levelPositions.Add( new Vector2(367, 456));
				_levelPositions.Add( new Vector2(298, 440));
				_levelPositions.Add( new Vector2(230, 437));
				_levelPositions.Add( new Vector2(163, 437));

				_levelPositions.Add( new Vector2(98, 425));
				_levelPositions.Add( new Vector2(74, 366));
				_levelPositions.Add( new Vector2(116, 315));
				_levelPositions.Add( new Vector2(171, 283));
				_levelPositions.Add( new Vector2(231, 256));

				_levelPositions.Add( new Vector2(278, 218));
				_levelPositions.Add( new Vector2(225, 184));
				_levelPositions.Add( new Vector2(151, 195));
				_levelPositions.Add( new Vector2(121, 153));
				_levelPositions.Add( new Vector2(174, 113));
				return;
			}
			// Page 11 holds 13 points.
			if(currentPage == 11){
				_levelPositions.Add( new Vector2(199, 666));
				_levelPositions.Add( new Vector2(142, 618));
				_levelPositions.Add( new Vector2(110, 569));
				_levelPositions.Add( new Vector2(95, 510));
				_levelPositions.Add( new Vector2(136, 453));

				_levelPositions.Add( new Vector2(204, 424));
				_levelPositions.Add( new Vector2(269, 393));
				_levelPositions.Add( new Vector2(330, 357));
				_levelPositions.Add( new Vector2(387, 312));
				_levelPositions.Add( new Vector2(381, 246));

				_levelPositions.Add( new Vector2(313, 225));
				_levelPositions.Add( new Vector2(251, 198));
				_levelPositions.Add( new Vector2(215, 140));
				return;
			}
			// Page 10 holds 18 points.
			if(currentPage == 10){
				_levelPositions.Add( new Vector2(204, 677));
				_levelPositions.Add( new Vector2(249, 624));
				_levelPositions.Add( new Vector2(325, 581));
				_levelPositions.Add( new Vector2(404, 560));
				_levelPositions.Add( new Vector2(443, 513));

				_levelPositions.Add( new Vector2(378, 477));
				_levelPositions.Add( new Vector2(314, 446));
				_levelPositions.Add( new Vector2(258, 418));
				_levelPositions.Add( new Vector2(196, 387));
				_levelPositions.Add( new Vector2(143, 359));

				_levelPositions.Add( new Vector2(86, 327));
				_levelPositions.Add( new Vector2(30, 292));
				_levelPositions.Add( new Vector2(37, 218));
				_levelPositions.Add( new Vector2(104, 204));
				_levelPositions.Add( new Vector2(184, 187));

				_levelPositions.Add( new Vector2(263, 166));
				_levelPositions.Add( new Vector2(331, 142));
				_levelPositions.Add( new Vector2(367, 101));
				return;
			}
			// Page 9 holds 18 points.
			if(currentPage == 9){
				_levelPositions.Add( new Vector2(219, 671));
				_levelPositions.Add( new Vector2(274, 639));
				_levelPositions.Add( new Vector2(301, 595));
				_levelPositions.Add( new Vector2(202, 581));
				_levelPositions.Add( new Vector2(130, 604));

				_levelPositions.Add( new Vector2(63, 583));
				_levelPositions.Add( new Vector2(51, 521));
				_levelPositions.Add( new Vector2(110, 457));
				_levelPositions.Add( new Vector2(215, 440));
				_levelPositions.Add( new Vector2(317, 439));

				_levelPositions.Add( new Vector2(396, 401));
				_levelPositions.Add( new Vector2(411, 322));
				_levelPositions.Add( new Vector2(322, 316));
				_levelPositions.Add( new Vector2(234, 286));
				_levelPositions.Add( new Vector2(345, 228));

				_levelPositions.Add( new Vector2(261, 204));
				_levelPositions.Add( new Vector2(178, 177));
				_levelPositions.Add( new Vector2(222, 107));
				return;
			}
			// Page 8 holds 24 points; the last episode in the table also uses this page, with only
			// 18 levels.
			if(currentPage == 8){
				_levelPositions.Add( new Vector2(181, 677));
				_levelPositions.Add( new Vector2(215, 624));
				_levelPositions.Add( new Vector2(286, 616));
				_levelPositions.Add( new Vector2(354, 610));
				_levelPositions.Add( new Vector2(423, 600));
				_levelPositions.Add( new Vector2(443, 542));

				_levelPositions.Add( new Vector2(378, 510));
				_levelPositions.Add( new Vector2(299, 496));
				_levelPositions.Add( new Vector2(222, 490));
				_levelPositions.Add( new Vector2(148, 489));
				_levelPositions.Add( new Vector2(80, 477));
				_levelPositions.Add( new Vector2(60, 427));

				_levelPositions.Add( new Vector2(113, 390));
				_levelPositions.Add( new Vector2(184, 374));
				_levelPositions.Add( new Vector2(255, 374));
				_levelPositions.Add( new Vector2(334, 371));
				_levelPositions.Add( new Vector2(408, 369));

				_levelPositions.Add( new Vector2(452, 324));
				_levelPositions.Add( new Vector2(430, 269));
				_levelPositions.Add( new Vector2(381, 233));
				_levelPositions.Add( new Vector2(319, 213));
				_levelPositions.Add( new Vector2(258, 195));

				_levelPositions.Add( new Vector2(210, 162));
				_levelPositions.Add( new Vector2(201, 109));
				return;
			}
			// Page 7 holds 24 points.
			if(currentPage == 7){
				_levelPositions.Add( new Vector2(195, 669));
				_levelPositions.Add( new Vector2(239, 625));
				_levelPositions.Add( new Vector2(313, 621));
				_levelPositions.Add( new Vector2(383, 615));
				_levelPositions.Add( new Vector2(420, 572));
				_levelPositions.Add( new Vector2(364, 537));

				_levelPositions.Add( new Vector2(284, 527));
				_levelPositions.Add( new Vector2(210, 530));
				_levelPositions.Add( new Vector2(142, 518));
				_levelPositions.Add( new Vector2(83, 510));
				_levelPositions.Add( new Vector2(39, 475));
				_levelPositions.Add( new Vector2(71, 427));

				_levelPositions.Add( new Vector2(136, 400));
				_levelPositions.Add( new Vector2(201, 390));
				_levelPositions.Add( new Vector2(269, 377));
				_levelPositions.Add( new Vector2(339, 360));
				_levelPositions.Add( new Vector2(405, 340));
				_levelPositions.Add( new Vector2(454, 295));

				_levelPositions.Add( new Vector2(414, 242));
				_levelPositions.Add( new Vector2(342, 240));
				_levelPositions.Add( new Vector2(266, 243));
				_levelPositions.Add( new Vector2(202, 227));
				_levelPositions.Add( new Vector2(163, 184));
				_levelPositions.Add( new Vector2(174, 119));
				return;
			}
			// Page 6 holds 24 points.
			if(currentPage == 6){
				_levelPositions.Add( new Vector2(186, 669));
				_levelPositions.Add( new Vector2(192, 612));
				_levelPositions.Add( new Vector2(257, 595));
				_levelPositions.Add( new Vector2(336, 589));
				_levelPositions.Add( new Vector2(402, 578));
				_levelPositions.Add( new Vector2(457, 546));

				_levelPositions.Add( new Vector2(427, 492));
				_levelPositions.Add( new Vector2(364, 471));
				_levelPositions.Add( new Vector2(299, 457));
				_levelPositions.Add( new Vector2(228, 451));
				_levelPositions.Add( new Vector2(162, 439));
				_levelPositions.Add( new Vector2(102, 421));
				_levelPositions.Add( new Vector2(71, 356));

				_levelPositions.Add( new Vector2(148, 336));
				_levelPositions.Add( new Vector2(219, 333));
				_levelPositions.Add( new Vector2(283, 337));
				_levelPositions.Add( new Vector2(352, 333));

				_levelPositions.Add( new Vector2(402, 289));
				_levelPositions.Add( new Vector2(398, 237));
				_levelPositions.Add( new Vector2(337, 213));
				_levelPositions.Add( new Vector2(263, 218));
				_levelPositions.Add( new Vector2(193, 222));
				_levelPositions.Add( new Vector2(122, 201));

				_levelPositions.Add( new Vector2(134, 140));
				return;
			}
			// Page 5 holds 23 points.
			if(currentPage == 5){
				_levelPositions.Add( new Vector2(181, 672));
				_levelPositions.Add( new Vector2(210, 619));
				_levelPositions.Add( new Vector2(287, 613));
				_levelPositions.Add( new Vector2(354, 607));
				_levelPositions.Add( new Vector2(422, 600));
				_levelPositions.Add( new Vector2(436, 546));

				_levelPositions.Add( new Vector2(380, 506));
				_levelPositions.Add( new Vector2(311, 496));
				_levelPositions.Add( new Vector2(239, 492));
				_levelPositions.Add( new Vector2(168, 490));
				_levelPositions.Add( new Vector2(96, 483));
				_levelPositions.Add( new Vector2(57, 443));

				_levelPositions.Add( new Vector2(95, 398));
				_levelPositions.Add( new Vector2(165, 374));
				_levelPositions.Add( new Vector2(252, 372));
				_levelPositions.Add( new Vector2(322, 371));
				_levelPositions.Add( new Vector2(393, 372));
				_levelPositions.Add( new Vector2(448, 339));

				_levelPositions.Add( new Vector2(442, 284));
				_levelPositions.Add( new Vector2(402, 243));
				_levelPositions.Add( new Vector2(345, 216));
				_levelPositions.Add( new Vector2(275, 200));
				_levelPositions.Add( new Vector2(210, 157));
				return;
			}
			// Page 4 holds 22 points.
			if(currentPage == 4){
				_levelPositions.Add( new Vector2(181, 669));
				_levelPositions.Add( new Vector2(122, 642));
				_levelPositions.Add( new Vector2(77, 607));
				_levelPositions.Add( new Vector2(48, 562));
				_levelPositions.Add( new Vector2(66, 506));
				_levelPositions.Add( new Vector2(122, 478));

				_levelPositions.Add( new Vector2(193, 475));
				_levelPositions.Add( new Vector2(268, 481));
				_levelPositions.Add( new Vector2(339, 483));
				_levelPositions.Add( new Vector2(404, 472));
				_levelPositions.Add( new Vector2(448, 436));
				_levelPositions.Add( new Vector2(423, 380));

				_levelPositions.Add( new Vector2(360, 359));
				_levelPositions.Add( new Vector2(298, 353));
				_levelPositions.Add( new Vector2(228, 346));
				_levelPositions.Add( new Vector2(171, 319));
				_levelPositions.Add( new Vector2(210, 269));
				_levelPositions.Add( new Vector2(268, 239));

				_levelPositions.Add( new Vector2(322, 204));
				_levelPositions.Add( new Vector2(245, 186));
				_levelPositions.Add( new Vector2(196, 156));
				_levelPositions.Add( new Vector2(187, 103));
				return;
			}
			// Page 3 holds 14 points.
			if(currentPage == 3){
				_levelPositions.Add( new Vector2(196, 675));
				_levelPositions.Add( new Vector2(216, 621));
				_levelPositions.Add( new Vector2(245, 574));
				_levelPositions.Add( new Vector2(290, 527));
				_levelPositions.Add( new Vector2(349, 487));

				_levelPositions.Add( new Vector2(396, 434));
				_levelPositions.Add( new Vector2(411, 377));
				_levelPositions.Add( new Vector2(345, 356));
				_levelPositions.Add( new Vector2(278, 339));
				_levelPositions.Add( new Vector2(216, 316));
				_levelPositions.Add( new Vector2(172, 278));

				_levelPositions.Add( new Vector2(172, 222));
				_levelPositions.Add( new Vector2(183, 166));
				_levelPositions.Add( new Vector2(222, 115));
				return;
			}
			// Page 2 holds 30 points, the most of any page.
			if(currentPage == 2){
				_levelPositions.Add( new Vector2(201, 674));
				_levelPositions.Add( new Vector2(274, 637));
				_levelPositions.Add( new Vector2(345, 624));
				_levelPositions.Add( new Vector2(408, 603));
				_levelPositions.Add( new Vector2(449, 556));

				_levelPositions.Add( new Vector2(393, 513));
				_levelPositions.Add( new Vector2(319, 503));
				_levelPositions.Add( new Vector2(248, 507));
				_levelPositions.Add( new Vector2(178, 500));
				_levelPositions.Add( new Vector2(112, 486));
				_levelPositions.Add( new Vector2(78, 448));

				_levelPositions.Add( new Vector2(133, 410));
				_levelPositions.Add( new Vector2(207, 398));
				_levelPositions.Add( new Vector2(275, 396));
				_levelPositions.Add( new Vector2(348, 396));
				_levelPositions.Add( new Vector2(392, 368));
				_levelPositions.Add( new Vector2(328, 342));

				_levelPositions.Add( new Vector2(261, 334));
				_levelPositions.Add( new Vector2(184, 334));
				_levelPositions.Add( new Vector2(115, 340));
				_levelPositions.Add( new Vector2(77, 301));
				_levelPositions.Add( new Vector2(134, 265));
				_levelPositions.Add( new Vector2(210, 260));

				_levelPositions.Add( new Vector2(290, 266));
				_levelPositions.Add( new Vector2(363, 275));
				_levelPositions.Add( new Vector2(423, 251));
				_levelPositions.Add( new Vector2(316, 212));
				_levelPositions.Add( new Vector2(245, 198));
				_levelPositions.Add( new Vector2(195, 163));
				_levelPositions.Add( new Vector2(190, 110));
				return;
			}
			// Page 1 holds 25 points; being the last branch, it needs no return.
			if(currentPage == 1){
				_levelPositions.Add( new Vector2(268, 618));
				_levelPositions.Add( new Vector2(324, 584));
				_levelPositions.Add( new Vector2(383, 554));
				_levelPositions.Add( new Vector2(428, 507));
				_levelPositions.Add( new Vector2(404, 456));

				_levelPositions.Add( new Vector2(333, 434));
				_levelPositions.Add( new Vector2(263, 442));
				_levelPositions.Add( new Vector2(199, 456));
				_levelPositions.Add( new Vector2(133, 463));
				_levelPositions.Add( new Vector2(72, 442));
				_levelPositions.Add( new Vector2(43, 393));

				_levelPositions.Add( new Vector2(63, 343));
				_levelPositions.Add( new Vector2(116, 312));
				_levelPositions.Add( new Vector2(183, 309));
				_levelPositions.Add( new Vector2(257, 313));
				_levelPositions.Add( new Vector2(321, 322));

				_levelPositions.Add( new Vector2(395, 318));
				_levelPositions.Add( new Vector2(422, 272));
				_levelPositions.Add( new Vector2(360, 236));
				_levelPositions.Add( new Vector2(301, 228));
				_levelPositions.Add( new Vector2(245, 222));
				_levelPositions.Add( new Vector2(184, 219));
				_levelPositions.Add( new Vector2(122, 204));
				_levelPositions.Add( new Vector2(83, 165));
				_levelPositions.Add( new Vector2(128, 122));
			}
		}

		/// <summary>
		/// Prepares the screen each time it is shown. It picks the avatar, unlocks milestone
		/// power-ups, clears power choices, finds the episode that holds the player's newest level,
		/// and lays that episode out through ReInitializeNew.
		/// </summary>
		public override void ReInitialize ()
		{
			// Only taps and pinch completions are delivered; updateLevel acts on taps.
			myGestureType = GestureType.Tap | GestureType.PinchComplete;
			ICON_SCALE = 0.65f;
			// A profile picture replaces the default avatar only if it is larger than 25 pixels in
			// both directions. Its scale makes its drawn width 0.45 of _textures[15]'s width, so a
			// 200-pixel picture against a 100-pixel texture gets 0.225.
			if(screenManager._activiy.profilePicture!=null && screenManager._activiy.profilePicture.Width > 25 &&
				screenManager._activiy.profilePicture.Height > 25){
				textIcon = screenManager._activiy.profilePicture;
				ICON_SCALE = _textures [15].Width*0.45f/screenManager._activiy.profilePicture.Width;
			}
				
			// Must be set before EnablePowers, which compares the global level number.
			actualLevel = MainPage.LevelNumber;
			icon_transparency = 1;

			// If no rewarded video is loaded yet, ScreenManager is allowed to request one.
			if(!screenManager.IsRewardLoaded()) {
				ScreenManager.can_load_reward_video = true;
			}
			EnablePowers ();
			for(int i=0;i<selected_power.Length;i++){
				selected_power [i] = false;
			}
			// Walks the running totals of the level table until actualLevel fits. For example,
			// level 60 passes 25 and 55 and stops at 69, giving episode 3. A level beyond every
			// total falls back to the last episode.
			int level_num = 0;
			current_episode = 0;
			bool IsBreak = false;
			for(int i=1;i<=_level_per_episode.Length;i++){
				level_num += _level_per_episode [i-1];
				if(actualLevel <= level_num){
					current_episode = i;
					IsBreak = true;
					break;
				}
			}
			if(!IsBreak){
				current_episode = _level_per_episode.Length;
			}
			// Runs after current_episode is known, because it uses it to choose the page, the
			// background and the marker.
			ReInitializeNew();
			isTap = false;
			CurrentYCord = 0;
			TotalStars = 0;


			// The random X uses MainPage.ran, ranging from 100 pixels left of the screen to 100
			// pixels past its width.
			_ballon_position = new Vector2(MainPage.ran.Next(-100,Device_Width+100),Device_Height/2);
			_balloon.Initialize(true);
			base.ReInitialize ();
		}
		/// <summary>
		/// Reaching level 40, 50 or 60 unlocks power-up 0, 1 or 2 once. Its count becomes 1, it is
		/// marked active, and two database records are written, at the power index and at the index
		/// plus 3. Any other level, or a power that is already active, changes nothing.
		/// </summary>
		private void EnablePowers()
		{
			int index = -1;
			if(actualLevel == 40){
				index = 0;
			}else if(actualLevel == 50){
				index = 1;
			}else if(actualLevel == 60){
				index = 2;
			}
			if(index != -1 && !is_active_power[index])
			{
				_power_count[index] = 1;
				is_active_power [index] = true;
				MainPage.UpdateDatabaseInfo (index,1,3,0);
				MainPage.UpdateDatabaseInfo (index+3,1,3,0);
			}
		}
		/// <summary>
		/// Loads the star, ribbon, arrow and level-button textures, takes the default avatar from
		/// _textures[15], and creates the balloon animation that ReInitialize later positions.
		/// </summary>
		public override void LoadContent ()
		{
			star[0] = LoadAsset<Texture2D>("gamePage\\star");
			star[1] = LoadAsset<Texture2D>("gamePage\\star1");

			_title_back = LoadAsset<Texture2D> ("LevelPage\\TitleRibbons");
			_button = LoadAsset<Texture2D> ("LevelPage\\button");
			// One sheet holds the unlocked button, the locked button and the star pieces, which
			// DrawLevel cuts out by source rectangle.
			_level_button = LoadAsset<Texture2D> ("LevelPage\\LevelButton");
			textIcon = _textures [15];
			_balloon = new Toy_Blast.SpineAnimation ("skeleton",true);
			base.LoadContent ();
		}
		/// <summary>
		/// Rebuilds GamePlay._sprites from three sprite-sheet description files. For each file it
		/// reads the frames dictionary and stores one SpriteFrame per entry, built from the entry's
		/// frame rectangle string and rotated flag. The shared dictionary is cleared first, so
		/// earlier entries, including any added by LoadNewPlist, are lost.
		/// </summary>
		public void Load_Files_Per_Mode()
		{
			GamePlay._sprites.Clear();
			string[] filePathList = {"_images.xml","animation.xml","numbers.xml"};
			for(int i=0;i<filePathList.Length;i++){
				SpriteReader.PList plist = new SpriteReader.PList();
				plist.Load(filePathList[i]);
				SpriteReader.PList frames = (SpriteReader.PList)plist["frames"];
				foreach (KeyValuePair<string, object> item in frames)
				{
					// Keys drop the .png suffix, so an entry named Bomb.png is stored as Bomb,
					// matching the plain names the panel uses for lookups.
					string dictKey = item.Key.Replace(".png","");
					SpriteReader.PList entryDict = (SpriteReader.PList)frames[item.Key];
					string textureRect = (string)entryDict["frame"];
					bool rotatedTexture = (bool)entryDict["rotated"];
					if(filePathList[i]=="bubble_animation.xml")
					{
						GamePlay._sprites.Add(dictKey, new SpriteReader.SpriteFrame(textureRect,rotatedTexture,false,true));

					}
					else
					{
						GamePlay._sprites.Add(dictKey, new SpriteReader.SpriteFrame(textureRect,rotatedTexture,false,false));
					}
				}
			}
		}

		/// <summary>
		/// Adds frames from one more description file to GamePlay._sprites without clearing it
		/// first. This format keeps the rectangle under textureRect and the flag under
		/// textureRotated, instead of frame and rotated.
		/// </summary>
		private void LoadNewPlist()
		{
			string[] filePathList = {"480X320_3.xml"};
			for(int i=0;i<filePathList.Length;i++){
				SpriteReader.PList plist = new SpriteReader.PList();
				plist.Load(filePathList[i]);
				SpriteReader.PList frames = (SpriteReader.PList)plist["frames"];
				foreach (KeyValuePair<string, object> item in frames)
				{
					string dictKey = item.Key.Replace(".png","");
					SpriteReader.PList entryDict = (SpriteReader.PList)frames[item.Key];
					string textureRect = (string)entryDict["textureRect"];
					bool rotatedTexture = (bool)entryDict["textureRotated"];
					GamePlay._sprites.Add(dictKey, new SpriteReader.SpriteFrame(textureRect,rotatedTexture,false,false));
				}
			}
		}
		/// <summary>
		/// Resets the portrait layout values of the panel and the map offset, then lets the base
		/// class apply its own configuration.
		/// </summary>
		public override void UpdateConfiguration ()
		{
			play_button_y = 600;
			_close_button_position = new Point (375, 170);
			level_button_scale = .4f;
			CurrentYCord = 0;
            base.UpdateConfiguration ();
		}
        /// <summary>
        /// Landscape counterpart of AddLevelPositions, with the same 0-based argument. Only page
        /// index 0 has points, 22 of them; any other page leaves _levelPositions empty. Most of
        /// these points have a negative Y, so they lie above the top edge unless a positive offset
        /// is added when drawing.
        /// </summary>
        private void AddLevelPositionsForLandScape(int currentPage)
        {
            currentPage++;
            _levelPositions.Clear();
            if (currentPage == 1)
            {
                _levelPositions.Add(new Vector2(446.9727f, 177.0235f));
                _levelPositions.Add(new Vector2(557.9590f, 125.4847f));
                _levelPositions.Add(new Vector2(663.9648f, 57.56094f));
                _levelPositions.Add(new Vector2(711.2288f, -43.43790f));
                _levelPositions.Add(new Vector2(610.4614f, -118.4379f));
                _levelPositions.Add(new Vector2(447.9736f, -115.4496f));
                _levelPositions.Add(new Vector2(313.9893f, -87.47629f));
                _levelPositions.Add(new Vector2(190.8998f, -81.43594f));
                _levelPositions.Add(new Vector2(94.15874f, -140.6868f));
                _levelPositions.Add(new Vector2(82.97314f, -249.9310f));
                _levelPositions.Add(new Vector2(186.4868f, -329.4280f));
                _levelPositions.Add(new Vector2(334.9709f, -335.9027f));
                _levelPositions.Add(new Vector2(476.9775f, -320.9319f));
                _levelPositions.Add(new Vector2(614.9812f, -312.9193f));
                _levelPositions.Add(new Vector2(705.9570f, -385.9893f));
                _levelPositions.Add(new Vector2(593.9697f, -461.9095f));
                _levelPositions.Add(new Vector2(466.9341f, -477.9193f));
                _levelPositions.Add(new Vector2(343.9182f, -480.7836f));
                _levelPositions.Add(new Vector2(231.9159f, -500.7617f));
                _levelPositions.Add(new Vector2(141.9922f, -560.4651f));
                _levelPositions.Add(new Vector2(210.9619f, -645.7180f));
                _levelPositions.Add(new Vector2(313.8833f, -714.7607f));
            }
        }
		/// <summary>
		/// Draws in layers: the background, the episode ribbon and arrows, the level marker, the
		/// level buttons, the avatar, an overlay on the last episode, the balloon, and the panel
		/// when it is open. The coin counter and free-coins ad icon are drawn last, so they stay on
		/// top of the panel.
		/// </summary>
		public override void Draw (GameTime gameTime)
		{
			// The background is stretched to the full device size, whatever the image's own size.
			spriteBatch.Draw (_backGround, new Rectangle (0, 0, Device_Width, Device_Height), Color.White);
			spriteBatch.Draw (_title_back, new Vector2(Device_Width/2,Device_Height -50), null, Color.White, 0f, new Vector2 (_title_back.Width /2 , _title_back.Height/2 ),0.75f,SpriteEffects.None, 0f);

			// Text width is measured at scale 1 and multiplied by the 0.6 draw scale so the label
			// is centred; it sits 23 pixels above the ribbon's centre line.
			spriteBatch.DrawString (gameFont, "Episode " + current_episode, new Vector2 ((Device_Width - 0.6f*gameFont.MeasureString("Episode " + current_episode).X)/2, Device_Height - 50 - 23), Color.White, 0.0f, new Vector2 (0, 0), 0.6f, SpriteEffects.None, 0f);
			// The left arrow appears only after episode 1 and the right arrow only before the last
			// episode. Their centres, 190 pixels either side, match the 76 by 55 tap boxes in
			// updateLevel.
			if(current_episode > 1){
				spriteBatch.Draw (_button, new Vector2(Device_Width/2 - 190,Device_Height -50), null, Color.White, 0f, new Vector2 (_button.Width /2 , _button.Height/2 ),1f,SpriteEffects.None, 0f);
			}
			if(current_episode < _level_per_episode.Length){
				spriteBatch.Draw (_button, new Vector2(Device_Width/2 + 190,Device_Height -50), null, Color.White, 0f, new Vector2 (_button.Width /2 , _button.Height/2 ),1f,SpriteEffects.FlipHorizontally, 0f);
			}

			// icon_transparency is 0 when the shown episode does not hold the player's newest
			// level, which hides both the marker and the avatar.
			if(icon_transparency != 0)
			{	
				// The marker sits on the button of actualLevel, the slot within the episode.
				_current_level_anim.Draw (spriteBatch,0,_levelPositions [actualLevel-1] + new Vector2(0,CurrentYCord),0.70f);
			}
            DrawLevel();

			if(icon_transparency != 0)
			{	
				// Once the tween has arrived, the avatar is pinned 60 pixels above the button and
				// follows CurrentYCord. While it is moving, it is drawn at the tween's location,
				// with the picture 10 pixels higher than its frame.
				if(_icon_move.Location == iconFinal)
				{
					spriteBatch.Draw (_textures[9], _levelPositions [actualLevel-1] + new Vector2(0,CurrentYCord-60), null, Color.White* icon_transparency, 0f, new Vector2(_textures[9].Width /2 , _textures[9].Height/2 ),0.65f,SpriteEffects.None, 0f);
					spriteBatch.Draw (textIcon, _levelPositions [actualLevel-1] + new Vector2(0,CurrentYCord-70), null, Color.White* icon_transparency, 0f, new Vector2(textIcon.Width/2 , textIcon.Height/2 ),ICON_SCALE,SpriteEffects.None, 0f);
				}
				else
				{
					spriteBatch.Draw (_textures [9],_icon_move.Location, null, Color.White* icon_transparency, 0f, new Vector2(_textures[9].Width /2 , _textures[9].Height/2 ),0.65f,SpriteEffects.None, 0f);
					spriteBatch.Draw (textIcon,_icon_move.Location + new Vector2(0,-10), null, Color.White* icon_transparency, 0f, new Vector2(textIcon.Width/2 , textIcon.Height/2 ),ICON_SCALE,SpriteEffects.None, 0f);
				}
			}
			// Drawn only on the final episode in the table.
			if(current_episode == _level_per_episode.Length)
			{
				spriteBatch.Draw (_textures[4], new Vector2(0,0), Color.White);
			}
			_balloon.Draw(spriteBatch,screenManager,_ballon_position);
			if(isPlayScreen)
			{
				Target_Screen_Draw ();
			}
			// Coin counter at the top left, with the value drawn as plain text at a fixed point.
			spriteBatch.Draw (GamePlay.Instance._assets[2], new Vector2(10,10), Color.White);
			spriteBatch.DrawString (Bitmap_Font, MainPage.TotalCoins + "", new Vector2(85,32), ColorUpdate(255,247,214,255), 0.0f, new Vector2 (0, 0), 0.75f, SpriteEffects.None, 0f);
			 // The ad icon and its two labels sit in the strip that updateLevel treats as the
			 // free-coins button.
			 if(screenManager.Is_Any_Vidoe_Ad_Available()){
				_video_ad.Draw(gameTime,spriteBatch,screenManager,new Vector2(screenManager.Device_Width - 70,100));
				spriteBatch.DrawString (Bitmap_Font, "Free", new Vector2(screenManager.Device_Width - 85,70), Color.White, 0.0f, new Vector2 (0, 0), 0.5f, SpriteEffects.None, 0f);
				spriteBatch.DrawString (Bitmap_Font, "Coins", new Vector2(screenManager.Device_Width - 90,88), Color.White, 0.0f, new Vector2 (0, 0), 0.5f, SpriteEffects.None, 0f);
			}
			base.Draw (gameTime);
		}
		/// <summary>
		/// Draws each level button of the shown episode with its number. A button is unlocked when
		/// its global number, initialNumber_of_page plus the 1-based slot, is at most
		/// MainPage.LevelNumber. Unlocked buttons get up to three star pieces from
		/// adventure_starList_, and locked ones use a different cut of the same sheet.
		/// </summary>
		public void DrawLevel()
		{

			// Max_Level must not exceed _levelPositions.Count, which holds as long as each table
			// entry fits its page.
			for(int i=0 ;i<Max_Level ;i++)
			{
                // For example, in episode 3, after 55 earlier levels, slot i = 4 is level 60.
                int number = initialNumber_of_page + (i + 1);
				if(MainPage.LevelNumber >= number){
					spriteBatch.Draw (_level_button, _levelPositions [i] + new Vector2(0,CurrentYCord), new Rectangle(0,0,170,131), Color.White, 0f, new Vector2(85,65.5f),level_button_scale,SpriteEffects.None, 0f);
					// Indexed by global number minus 1; a value outside 1 to 3 draws no star.
					switch(MainPage.Instance.adventure_starList_[number-1])
						{
					
					case 1:
						// One star: the middle piece, 24 pixels below the button centre.
						spriteBatch.Draw (_level_button, _levelPositions[i] + new Vector2(0,CurrentYCord+24), new Rectangle(272,79,56,57), Color.White, 0f, new Vector2(28,28),level_button_scale,SpriteEffects.None, 0f);

						break;
					case 2:
						// Two stars: a left piece 18 pixels left and 17 below, plus the middle
						// one.
						spriteBatch.Draw (_level_button, _levelPositions[i] + new Vector2(-18,CurrentYCord+17), new Rectangle(172,79,52,52), Color.White, 0f, new Vector2(26,26),level_button_scale,SpriteEffects.None, 0f);
						spriteBatch.Draw (_level_button, _levelPositions [i] + new Vector2(0, CurrentYCord + 24), new Rectangle (272, 79, 56, 57), Color.White, 0f, new Vector2 (28, 28), level_button_scale, SpriteEffects.None, 0f);
						break;
					case 3:
						// Three stars add a right piece, 18 pixels right, cut from another part of
						// the sheet.
						spriteBatch.Draw (_level_button, _levelPositions[i] + new Vector2(-18,CurrentYCord+17), new Rectangle(172,79,52,52), Color.White, 0f, new Vector2(26,26),level_button_scale,SpriteEffects.None, 0f);
						spriteBatch.Draw (_level_button, _levelPositions [i] + new Vector2(0, CurrentYCord + 24), new Rectangle (272, 79, 56, 57), Color.White, 0f, new Vector2 (28, 28), level_button_scale, SpriteEffects.None, 0f);
						spriteBatch.Draw (_level_button, _levelPositions [i] + new Vector2(18,CurrentYCord+17), new Rectangle (272, 138, 52, 52), Color.White, 0f, new Vector2 (26, 26), level_button_scale, SpriteEffects.None, 0f);
						break;
						}
				}
				else
				{
					spriteBatch.Draw (_level_button, _levelPositions [i] + new Vector2(0,CurrentYCord), new Rectangle(0,133,134,95), Color.White, 0f,  new Vector2(67,47.5f),level_button_scale,SpriteEffects.None, 0f);
				}
				string numberText = number.ToString ();
				// Shifted left 5 pixels per digit and up 19 to sit roughly centred on the button;
				// for example, 123 moves 15 pixels left.
				spriteBatch.DrawString (gameFont, numberText, _levelPositions [i] + new Vector2(0,CurrentYCord) - new Vector2(5*numberText.Length,19), Color.White, 0.0f, new Vector2 (0, 0), level_button_scale - 0.05f, SpriteEffects.None, 0f);

			}
		}
        /// <summary>
        /// Landscape layout of the pre-level panel. It has the same parts as Target_Screen_Draw,
        /// with smaller scales and other fixed coordinates, and draws no PLAY label on the button.
        /// </summary>
        private void Target_Screen_DrawforLandScape()
        {
            Vector2 y_offset = new Vector2(0, _tweenObject.Location.Y);
            // Tween X doubles as an extra scale added to the goal box and several labels.
            float scale_level = _tweenObject.Location.X;
            spriteBatch.Draw(screenManager.blank, new Rectangle(0, 0, Device_Width, Device_Height), Color.Black * 0.7f);
            spriteBatch.Draw(GameSummary.Instance.gameSummaryImage, new Vector2(Device_Width / 2, Device_Height / 2) + _tweenObject.Location, null, Color.White, 0f, new Vector2(GameSummary.Instance.gameSummaryImage.Width / 2, GameSummary.Instance.gameSummaryImage.Height / 2), new Vector2(0.85f, 0.85f), SpriteEffects.None, 0f);
            spriteBatch.DrawString(Bitmap_Font, "LEVEL " + calculateLevel, new Vector2((Device_Width - 0.8f*(Bitmap_Font.MeasureString("LEVEL " + calculateLevel).Width)) / 2, 25) + _tweenObject.Location, Color.White, 0f, new Vector2(0, 0), 0.8f, SpriteEffects.None, 0f);
            spriteBatch.Draw(star[1], new Vector2(305, 145) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(-13), new Vector2(star[1].Width / 2, star[1].Height / 2), 0.5f, SpriteEffects.None, 0f);
            spriteBatch.Draw(star[1], new Vector2(399, 125) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(0), new Vector2(star[1].Width / 2, star[1].Height / 2), 0.5f, SpriteEffects.None, 0f);
            spriteBatch.Draw(star[1], new Vector2(493, 145) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(16), new Vector2(star[1].Width / 2, star[1].Height / 2), 0.5f, SpriteEffects.None, 0f);

            switch (MainPage.Instance.adventure_starList_[calculateLevel - 1])
            {
                case 1:
                    spriteBatch.Draw(star[0], new Vector2(305, 145) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(-13), new Vector2(star[0].Width / 2, star[0].Height / 2), 0.5f, SpriteEffects.None, 0f);
                    break;
                case 2:
                    spriteBatch.Draw(star[0], new Vector2(305, 145) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(-13), new Vector2(star[0].Width / 2, star[0].Height / 2), 0.5f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(star[0], new Vector2(399, 125) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(0), new Vector2(star[0].Width / 2, star[0].Height / 2), 0.5f, SpriteEffects.None, 0f);
                    break;
                case 3:
                    spriteBatch.Draw(star[0], new Vector2(305, 145) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(-13), new Vector2(star[0].Width / 2, star[0].Height / 2), 0.5f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(star[0], new Vector2(399, 125) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(0), new Vector2(star[0].Width / 2, star[0].Height / 2), 0.5f, SpriteEffects.None, 0f);
                    spriteBatch.Draw(star[0], new Vector2(493, 145) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians(16), new Vector2(star[0].Width / 2, star[0].Height / 2), 0.5f, SpriteEffects.None, 0f);
                    break;
            }

            y_offset = new Vector2(0, _tweenObject.Location.Y - 140);
            spriteBatch.Draw(_textures[0], new Vector2(Device_Width / 2 - 4, 375) + y_offset, null, Color.White, 0f, new Vector2(_textures[0].Width / 2, _textures[0].Height / 2), 0.9f + scale_level, SpriteEffects.None, 0f);

            spriteBatch.DrawString(Bitmap_Font, "Start Level With:", new Vector2((Device_Width - 0.65f*(Bitmap_Font.MeasureString("Start Level With:").Width)) / 2, 425) + y_offset, Color.White, 0f, new Vector2(0, 0), 0.65f + scale_level, SpriteEffects.None, 0f);

            spriteBatch.DrawString(Bitmap_Font, "Goal", new Vector2((Device_Width - 0.65f*(Bitmap_Font.MeasureString("Goal").Width)) / 2, 320) + y_offset, Color.White, 0f, new Vector2(0, 0), 0.65f + scale_level, SpriteEffects.None, 0f);
            // Targets are spaced 65 pixels apart and the row is shifted left by 2.5 pixels per
            // target. The first part is integer arithmetic, so 3 targets on an 800-wide screen
            // start at (800 - 195) / 2 - 7.5 = 302 - 7.5 = 294.5.
            float current_x_pos = (Device_Width - GamePlay.Instance._list_of_target.Count * 65) / 2 - 2.5f*GamePlay.Instance._list_of_target.Count;
            for (int i=0;i<GamePlay.Instance._list_of_target.Count;i++)
            {
                GamePlay.Instance._list_of_target[i].Draw(spriteBatch,new Vector2(current_x_pos + i*65,350)+y_offset,0.9f);

                spriteBatch.DrawString(Bitmap_Font, GamePlay.Instance._list_of_target[i]._level_display_count + "", new Vector2(current_x_pos + i * 65, 377) + new Vector2(45, -10) + y_offset, Color.White, 0f, new Vector2(0, 0), 0.5f + scale_level, SpriteEffects.None, 0f);
            }

            string[] power = { "Rotor", "Bomb", "Collect_Color_Blast" };
            float[] power_scale = { 0.83f, 0.86f, 0.74f };

            // From here the power row is shifted 160 pixels right and its scales are reduced by
            // 0.45; the tween X no longer affects them.
            y_offset = new Vector2(160, _tweenObject.Location.Y-160);
            scale_level = -0.45f;
            spriteBatch.Draw(_textures[3], new Vector2(Device_Width /2,505 + y_offset.Y), null, Color.White, 0f, new Vector2(_textures[3].Width/2, _textures[3].Height /2),new Vector2(0.85f,0.88f),SpriteEffects.None, 0f);
            // An active power shows its frame and sprite, then asset 9 when selected, its count
            // when above 0, or asset 7 when none remain. An inactive power draws _textures[14].
            for(int i=0;i<3;i++){
                if(is_active_power[i]){
                    spriteBatch.Draw(_textures[2], new Vector2(175 + i*65,507) + y_offset, null, Color.White, 0f, new Vector2(_textures[2].Width/2, _textures[2].Height /2),1f + scale_level,SpriteEffects.None, 0f);
                    spriteBatch.Draw(_textures[13], new Vector2(175 + i*65,508) + y_offset, GamePlay._sprites[power[i]]._source, Color.White,GamePlay._sprites[power[i]].angle,GamePlay._sprites[power[i]].center , power_scale[i] + scale_level,SpriteEffects.None,0);

                    if(selected_power[i]){
                        spriteBatch.Draw (GamePlay.Instance._assets[9], new Vector2(190 + i*65,520) + y_offset, null, Color.White, 0f, new Vector2(GamePlay.Instance._assets[9].Width/2,GamePlay.Instance._assets[9].Height/2), 0.45f,SpriteEffects.None, 0f);
                    }
                    else{
                        if(_power_count[i] > 0){
                            spriteBatch.DrawString (Bitmap_Font, _power_count[i] + "", new Vector2(180 + i*65,510) + y_offset, Color.White, 0.0f, new Vector2 (0, 0), 0.7f, SpriteEffects.None, 0f);
                        }
                        else{
                            spriteBatch.Draw (GamePlay.Instance._assets[7], new Vector2(192 + i*65,525) + y_offset, null, Color.White, 0f, new Vector2(GamePlay.Instance._assets[7].Width/2,GamePlay.Instance._assets[7].Height/2), 0.5f,SpriteEffects.None, 0f);
                        }
                    }
                }
                else
                {
                    spriteBatch.Draw(_textures[14], new Vector2(175 + i*65,507) + y_offset, null, Color.White, 0f, new Vector2(_textures[14].Width/2, _textures[14].Height /2),1f + scale_level,SpriteEffects.None, 0f);
                }
            }
            spriteBatch.Draw(_textures[10], new Vector2(_close_button_position.X, _close_button_position.Y) + _tweenObject.Location, Color.White);
            spriteBatch.Draw(MainPage.Instance.button, new Vector2(Device_Width / 2, play_button_y) + _tweenObject.Location, null, Color.White, 0f, new Vector2(MainPage.Instance.button.Width / 2, MainPage.Instance.button.Height / 2), _scale_button, SpriteEffects.None, 0f);
        }
        /// <summary>
        /// Pulses the play button between scales 0.75 and 0.85, moving 0.01 per Update, clamping at
        /// each end and reversing. _scale_button starts at 0, so the first call lands on 0.75 and
        /// turns upward. A step that would reach 0.855 is clamped to 0.85.
        /// </summary>
        public void UpdateButton()
		{
			if(up)
			{
				if (_scale_button + 0.01f < 0.85f)
				{
					_scale_button += 0.01f;
				} else
				{
					_scale_button = 0.85f;
					up = false;
				}
			}
			else
			{
				if (_scale_button - 0.01f > 0.75)
				{
					_scale_button -= 0.01f;
				} else
				{
					_scale_button = 0.75f;
					up = true;
				}		
			}
		}
		/// <summary>
		/// Portrait pre-level panel: a dimmed backdrop, the panel image, the level title, three
		/// star slots, the goal targets from GamePlay, the power-up row, and the close and play
		/// buttons. Every part is offset by _tweenObject.Location, so the whole panel moves with
		/// the drop-in tween started in Call_Play_Screen.
		/// </summary>
		private void Target_Screen_Draw ()
		{
			Vector2 y_offset = new Vector2 (0, _tweenObject.Location.Y);
			float scale_level = _tweenObject.Location.X;
			// A 70 percent black wash over the map behind the panel.
			spriteBatch.Draw (screenManager.blank, new Rectangle (0, 0, Device_Width, Device_Height), Color.Black * 0.7f);
			spriteBatch.Draw (GameSummary.Instance.gameSummaryImage, new Vector2 (Device_Width / 2, Device_Height / 2) + _tweenObject.Location, null, Color.White, 0f, new Vector2 (GameSummary.Instance.gameSummaryImage.Width / 2, GameSummary.Instance.gameSummaryImage.Height / 2), new Vector2 (1f, 1f), SpriteEffects.None, 0f);
			spriteBatch.DrawString (Bitmap_Font, "Level " + calculateLevel, new Vector2 ((Device_Width - 0.85f*(Bitmap_Font.MeasureString ("Level " + calculateLevel).Width)) / 2, 148) + _tweenObject.Location, Color.White, 0f, new Vector2 (0, 0), 0.85f, SpriteEffects.None, 0f);
			spriteBatch.Draw (star[1], new Vector2 (140, 295) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians (-13), new Vector2 (star[1].Width / 2, star[1].Height / 2), 0.6f, SpriteEffects.None, 0f);
			spriteBatch.Draw (star[1], new Vector2 (239, 255) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians (0), new Vector2 (star[1].Width / 2, star[1].Height / 2), 0.6f, SpriteEffects.None, 0f);
			spriteBatch.Draw (star[1], new Vector2 (338, 295) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians (16), new Vector2 (star[1].Width / 2, star[1].Height / 2), 0.6f, SpriteEffects.None, 0f);
			// Empty star slots are always drawn, and filled stars are overlaid for the count
			// earned on calculateLevel; a count outside 1 to 3 leaves every slot empty.
			switch (MainPage.Instance.adventure_starList_[calculateLevel - 1]) {
			case 1:
				spriteBatch.Draw (star [0], new Vector2 (140, 295) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians (-13), new Vector2 (star [0].Width / 2, star [0].Height / 2), 0.6f, SpriteEffects.None, 0f);
				break;
			case 2:
				spriteBatch.Draw (star [0], new Vector2 (140, 295) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians (-13), new Vector2 (star [0].Width / 2, star [0].Height / 2), 0.6f, SpriteEffects.None, 0f);
				spriteBatch.Draw (star [0], new Vector2 (239, 255) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians (0), new Vector2 (star [0].Width / 2, star [0].Height / 2), 0.6f, SpriteEffects.None, 0f);
				break;
			case 3:
				spriteBatch.Draw (star [0], new Vector2 (140, 295) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians (-13), new Vector2 (star [0].Width / 2, star [0].Height / 2), 0.6f, SpriteEffects.None, 0f);
				spriteBatch.Draw (star [0], new Vector2 (239, 255) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians (0), new Vector2 (star [0].Width / 2, star [0].Height / 2), 0.6f, SpriteEffects.None, 0f);
				spriteBatch.Draw (star [0], new Vector2 (338, 295) + _tweenObject.Location, null, Color.White, MathHelper.ToRadians (16), new Vector2 (star [0].Width / 2, star [0].Height / 2), 0.6f, SpriteEffects.None, 0f);
				break;
			}
			// The lower section sits 30 pixels further down.
			y_offset = new Vector2 (0, _tweenObject.Location.Y + 30);
			spriteBatch.Draw (_textures[0], new Vector2(Device_Width/2,375) + y_offset, null, Color.White, 0f, new Vector2 (_textures[0].Width / 2, _textures[0].Height / 2), 1f + scale_level, SpriteEffects.None, 0f);
			spriteBatch.DrawString (Bitmap_Font, "Start Level With:", new Vector2 ((Device_Width - 0.75f*(Bitmap_Font.MeasureString ("Start Level With:").Width)) / 2, 422) + y_offset, Color.White, 0f, new Vector2 (0, 0), 0.75f + scale_level, SpriteEffects.None, 0f);
			spriteBatch.DrawString (Bitmap_Font, "Goal", new Vector2 ((Device_Width - 1f*(Bitmap_Font.MeasureString ("Goal").Width)) / 2, 298) + y_offset, Color.White, 0f, new Vector2 (0, 0), 1f, SpriteEffects.None, 0f);
			// Left edge of the target row, so that the slots of 75 pixels are centred. The
			// subtraction and halving use integer arithmetic, so a 480-wide screen with 3 targets
			// gives (480 - 225) / 2 = 127.
			float current_x_pos = (Device_Width - GamePlay.Instance._list_of_target.Count * 75) / 2;
			for (int i = 0; i < GamePlay.Instance._list_of_target.Count; i++) {
				GamePlay.Instance._list_of_target [i].Draw (spriteBatch, new Vector2 (current_x_pos + i * 75, 350) + y_offset, 1f);

				// Each count is drawn 48 pixels right and 10 pixels up from its target's slot
				// point.
				spriteBatch.DrawString (Bitmap_Font, GamePlay.Instance._list_of_target [i]._level_display_count + "", new Vector2 (current_x_pos + i * 75, 378) + new Vector2 (48, -10) + y_offset, Color.White, 0f, new Vector2 (0, 0), 0.5f + scale_level, SpriteEffects.None, 0f);
			}

			spriteBatch.Draw (_textures[3],new Vector2(Device_Width /2,495) + y_offset, null, Color.White, 0f, new Vector2(_textures[3].Width/2, _textures[3].Height /2),new Vector2(0.9f,1f),SpriteEffects.None, 0f);
			string [] power = {"Rotor","Bomb","Collect_Color_Blast"};
			// Sprite names looked up in GamePlay._sprites, each with its own scale, in power index
			// order.
			float[] power_scale = {0.42f,0.47f,0.28f};
			for(int i=0;i<3;i++){
				if(is_active_power[i]){
					// Centres at 158, 238 and 318 pixels, the same centres updateLevel uses for
					// the portrait hit boxes.
					spriteBatch.Draw (_textures[2], new Vector2(158 + i*80,497)+ y_offset, null, Color.White, 0f, new Vector2(_textures[2].Width/2, _textures[2].Height /2),0.6f + scale_level,SpriteEffects.None, 0f);

					spriteBatch.Draw (_textures[13], new Vector2(158 + i*80,497)+ y_offset, GamePlay._sprites[power[i]]._source, Color.White,GamePlay._sprites[power[i]].angle,GamePlay._sprites[power[i]].center , power_scale[i] + scale_level,SpriteEffects.None,0);

					if(selected_power[i]){
						spriteBatch.Draw (GamePlay.Instance._assets[9], new Vector2(172 + i*80,510) + y_offset, null, Color.White, 0f, new Vector2(GamePlay.Instance._assets[9].Width/2,GamePlay.Instance._assets[9].Height/2), 0.5f,SpriteEffects.None, 0f);
					}
					else{
						if(_power_count[i] > 0){
							spriteBatch.DrawString (Bitmap_Font, _power_count[i] + "", new Vector2(162 + i*80,500) + y_offset, Color.White, 0.0f, new Vector2 (0, 0), 0.8f, SpriteEffects.None, 0f);
						}
						else{
							spriteBatch.Draw (GamePlay.Instance._assets[7], new Vector2(180 + i*80,520) + y_offset, null, Color.White, 0f, new Vector2(GamePlay.Instance._assets[7].Width/2,GamePlay.Instance._assets[7].Height/2), 0.65f,SpriteEffects.None, 0f);
						}
					}
				}
				else{
					spriteBatch.Draw (_textures[14], new Vector2(158 + i*80,497)+ y_offset, null, Color.White, 0f, new Vector2(_textures[14].Width/2, _textures[14].Height /2),0.55f + scale_level,SpriteEffects.None, 0f);
				}
			}
			// Drawn with its top-left corner at _close_button_position, matching the hit rectangle
			// in updateLevel.
			spriteBatch.Draw (_textures[10],new Vector2(_close_button_position.X  , _close_button_position.Y) + _tweenObject.Location, Color.White);
		 	spriteBatch.Draw (MainPage.Instance.button, new Vector2(Device_Width /2,play_button_y) + _tweenObject.Location, null, Color.White, 0f, new Vector2(MainPage.Instance.button.Width /2, MainPage.Instance.button.Height /2) ,_scale_button,SpriteEffects.None, 0f);
			// The PLAY label scale follows the button pulse minus 0.2, and the label is centred by
			// its measured width at that scale.
			spriteBatch.DrawString (NEW_FONT, "PLAY", new Vector2((Device_Width-(_scale_button-0.2f)*NEW_FONT.MeasureString("PLAY").Width)/2,play_button_y - 15) + _tweenObject.Location, Color.White, 0f, new Vector2 (0, 0), _scale_button - 0.2f, SpriteEffects.None, 0);
		}
		/// <summary>
		/// Per-frame order: animations, the automatic panel opening, gesture reading, tap
		/// resolution, the play-button pulse and the ad animation. updateLevel must run before
		/// checkTapping because it is what records a map tap.
		/// </summary>
		public override void Update (GameTime gameTime)
		{
			_balloon.UpdateSlow(gameTime);

			_current_level_anim.Update ();
			// After ReInitializeNew starts the avatar toward the newest level, its arrival opens
			// the panel for that level once; for example, slot 5 in episode 3 gives level 60.
			if(is_first_time && _icon_move.Location == iconFinal && !isPlayScreen)
			{
                is_first_time = false;
				calculateLevel = initialNumber_of_page + actualLevel;
				Call_Play_Screen (calculateLevel);
			}
			if(animateIndex < 23)
			{
				animateIndex += 1;
			}
			else
			{
				animateIndex = 0;
			}
			// Advances by 1 each Update and stays within 0 to 359.
			rotation += 1;
			rotation %= 360;
			updateLevel (gameTime);
			checkTapping ();
			if(isPlayScreen)
			{
				UpdateButton ();
			}
			_video_ad.UpdatePosition(gameTime);
			base.Update (gameTime);
		}
		/// <summary>
		/// Drains every pending gesture. While the avatar is still moving, gestures are read and
		/// discarded, so taps during that animation are lost. Taps are tested in priority order:
		/// the review button, the free-coins ad, then either the open panel's controls or the map's
		/// episode arrows. Any other tap on the map is stored for checkTapping.
		/// </summary>
		public void updateLevel(GameTime gameTime)
		{
			while ( TouchPanel.IsGestureAvailable ) {
				gesture = TouchPanel.ReadGesture ();
				if(_icon_move.Location == iconFinal)
				{
					switch (gesture.GestureType) {
					case GestureType.Tap:
						// Top-left review button, hit-tested at (20, 40) with the size of
						// _textures[1].
						if(screenManager.checkPoints(new Vector2(20,40),_textures[1].Width,_textures[1].Height)) {
							Shared.Helpers.FeedbackHelper.Default.Review();
						}
						else if(screenManager.checkPoints(new Rectangle(screenManager.Device_Width - 112,5,90,100)) && screenManager.Is_Any_Vidoe_Ad_Available()) {
							Activity1.free_coins = true;
							screenManager._activiy.RunOnUiThread(screenManager.ShowRewardedVideo);
						}
						else if(isPlayScreen)
						{
							// The play button box follows the current pulse scale, so the hit area
							// matches what is drawn.
							int button_width = (int)(MainPage.Instance.button.Width*_scale_button);
							int button_height = (int)(MainPage.Instance.button.Height*_scale_button);
							if(screenManager.checkPoints (new Rectangle ((screenManager.Device_Width - button_width) / 2, play_button_y - button_height / 2, button_width, button_height))) {
								AudioManager.PlaySound ("click");
								// Each chosen power costs one, and its new count is written to the
								// database before the level starts.
								for (int i = 0; i < selected_power.Length; i++) {
									if (selected_power [i]) {
										_power_count [i] -= 1;
										MainPage.UpdateDatabaseInfo (i, _power_count [i], 3, 0);
									}
								}
								// Panel and tap state are cleared before switching, so returning
								// to this screen shows the map.
								isPlayScreen = false;
								isTap = false;
								camefromLevelPage = true;
								GamePlay.Instance.retry_count = 0;
								GamePlay.levelNumber = calculateLevel;
								screenManager.setCurrentScreen (GamePlay.Instance, false, false);

							} else if (screenManager.checkPoints (new Rectangle (_close_button_position.X, _close_button_position.Y, _textures [10].Width, _textures [10].Height))) {
								AudioManager.PlaySound ("click");
								isTap = false;
								isPlayScreen = false;
								for (int i = 0; i < selected_power.Length; i++) {
									selected_power [i] = false;
								}
							}
							else
							{
								// Portrait boxes are 0.6 of the frame texture, centred at 158 + 80
								// i and at 507 plus the tween Y, with 15 extra pixels of height.
								// Landscape boxes use the full texture, centred at 335 + 65 i and
								// 347.
								if(screenManager.screen_orientation == ScreenManager.Orientation.Portrait)
								{
									button_width = (int)( _textures[2].Width*0.6f);
									button_height = (int)( _textures[2].Height*0.6f);
									for(int i=0;i<3;i++){
										if(screenManager.checkPoints(new Rectangle(158 + i*80 - button_width/2,507 - button_height/2+(int)_tweenObject.Location.Y,button_width,button_height+15))){
											// With stock, the power toggles. With none left but
											// unlocked, the purchase screen opens with code 5 + i.
											// A locked power does nothing, and the loop stops at
											// the first box hit.
											if(_power_count[i] > 0){
												selected_power[i]= !selected_power[i];
											}
											else if(is_active_power[i]){
												PowerAddScreen.Instance._selected_power = 5+i;
												screenManager.setCurrentScreen(PowerAddScreen.Instance,true,false);
											}
											break;
										}
									}
								}
								else
								{
									button_width = _textures[2].Width;
									button_height = _textures[2].Height;
									for(int i=0;i<3;i++){
										if(screenManager.checkPoints(new Rectangle(335 + i*65 - button_width/2,347 - button_height/2+(int)_tweenObject.Location.Y,button_width,button_height))){
											if(_power_count[i] > 0){
												selected_power[i]= !selected_power[i];
											}
											else if(is_active_power[i]){
												PowerAddScreen.Instance._selected_power = 5+i;
												screenManager.setCurrentScreen(PowerAddScreen.Instance,true,false);
											}
											break;
										}
									}
								}
							}
						}
						else
						{
							// A stored tap that has not been resolved yet blocks new ones.
							if(!isTap)
							{
								// Arrow boxes run from 228 to 152 pixels left of centre and from
								// 152 to 228 pixels right of it, starting 28 pixels above the
								// ribbon line; changing episode lays out the page again.
								if(screenManager.checkPoints(new Rectangle(Device_Width/2 -228,Device_Height -50 - 28,76,55))){
									if(current_episode > 1){
										current_episode -= 1;
										ReInitializeNew();
									}
								}
								else if(screenManager.checkPoints(new Rectangle(Device_Width/2 + 152,Device_Height -50 - 28,76,55))){
									if(current_episode < _level_per_episode.Length){
										current_episode += 1;
										ReInitializeNew();
									}
								}
								else
								{
									isTap = true;
									tappingPosition = gesture.Position;
								}
							}
						}
						break;
					}
				}
			}
		}
        /// <summary>
        /// Lays out current_episode. It turns the player's global level into a slot within its own
        /// episode, works out how many levels come before the shown episode, and loads that
        /// episode's positions and background. It then either starts the avatar tween, when the
        /// shown episode holds the newest level, or hides the avatar.
        /// </summary>
        private void ReInitializeNew()
        {
            actualLevel = MainPage.LevelNumber;
            // current_episode must be at least 1 here.
            Max_Level = _level_per_episode[current_episode -1];
            if (actualLevel > Total_Levels_Currently_Available)
            {
                actualLevel = Total_Levels_Currently_Available;
            }
            // Subtracts whole episodes while the remainder stays positive, so the result is the
            // slot inside the episode that holds the level, not inside the shown one. For example,
            // 60 becomes 35, then 5, and stops because 5 - 14 is not positive.
            for (int i = 1; i <= _level_per_episode.Length; i++)
            {
                if (actualLevel - _level_per_episode[i - 1] <= 0)
                {
                    break;
                }
                actualLevel = actualLevel - _level_per_episode[i - 1];
            }
            // Caps the slot when the shown episode is shorter, so actualLevel - 1 stays a valid
            // index.
            if (actualLevel > Max_Level)
            {
                actualLevel = Max_Level;
            }
            initialNumber_of_page = 0;
            // For example, episode 3 gives 25 + 30 = 55 earlier levels.
            for (int i = 1; i < current_episode; i++)
            {
                initialNumber_of_page += _level_per_episode[i - 1];
            }
            // Equals MainPage.LevelNumber only when the shown episode is the one holding it. With
            // level 60, episode 3 gives 55 + 5 = 60, while episode 2 gives 25 + 5 = 30 and hides
            // the avatar.
            int markerLevelNumber = initialNumber_of_page + actualLevel;
            Vector2 markerStart;
            markerStart = new Vector2(0, 0);
            // Episodes beyond 16 reuse the page layouts in order, so episode 17 uses page index 0.
            AddLevelPositions((current_episode - 1) % 16);
            if (markerLevelNumber == MainPage.LevelNumber)
            {
                icon_transparency = 1;
                is_first_time = true;
                // On an episode's first level the tween starts and ends at the same point, so
                // there is no visible walk; otherwise it walks from the previous button. Both
                // points are 60 pixels above the button.
                if (actualLevel == 1)
                {
                    markerStart = _levelPositions[actualLevel - 1] + new Vector2(0, CurrentYCord - 60);
                    iconFinal = _levelPositions[actualLevel - 1] + new Vector2(0, CurrentYCord - 60);
                }
                else
                {
                    iconFinal = _levelPositions[actualLevel - 1] + new Vector2(0, CurrentYCord - 60);
                    markerStart = _levelPositions[actualLevel - 2] + new Vector2(0, CurrentYCord - 60);
                }
                // Stops any unfinished walk before restarting from markerStart, so an old and a
                // new tween do not both drive Location.
                screenManager.tweenManager.killTarget(_icon_move);
                _icon_move.Equation = TweenEquations.easeNone;
                _icon_move.Location = markerStart;
                // Arrival is detected in Update, Draw and updateLevel by exact equality with
                // iconFinal.
                screenManager.UpdateTween(_icon_move, 2, 1f, iconFinal);
            }
            else
            {
                icon_transparency = 0;
                CurrentYCord = 10;
            }
            isTap = false;
            CurrentYCord = 0;
            // The background file index uses the same 16-page cycle as the positions; for example,
            // episode 17 loads Episode_0.jpg.
            Load_BackGround("Episode_" + ((current_episode - 1) % 16) + ".jpg");
        }
        /// <summary>
        /// Reads an image from the app's Android assets into a new background texture; the using
        /// block closes the stream once the texture is built.
        /// </summary>
        private void Load_BackGround(string path)
		{
			// The previous episode's texture is released first, or each change would leak one.
			if (_backGround != null)
			{
				_backGround.Dispose();
			}
			using (Stream stream = Activity1._instance.Assets.Open(path)){
				_backGround = Texture2D.FromStream(screenManager.GraphicsDevice, stream);
			}
		
		}
		/// <summary>
		/// Resolves the stored map tap against every button on the page. Each button's box starts
		/// 22 pixels left of and 20 above its point and is 47 by 43, so a point at (268, 618) gives
		/// a box from (246, 598). The first unlocked hit opens the panel and returns; otherwise
		/// isTap is cleared, so each tap is tried only once.
		/// </summary>
		public void checkTapping()
		{
			if (isTap && !isPlayScreen)
			{
				for( int _count = 0; _count <Max_Level; _count++ )
				{
					// Uses the button_width and button_height fields, not the locals of the same
					// names in updateLevel.
					if (screenManager.checkPoints (new Rectangle (Convert.ToInt32 (_levelPositions [_count].X - 34 + 12), Convert.ToInt32 (_levelPositions [_count].Y + CurrentYCord-20), button_width + 12, button_height + 8), tappingPosition))
					{
                        calculateLevel = (initialNumber_of_page + (_count + 1));
                        // A locked level plays no sound and opens nothing.
                        if (MainPage.LevelNumber >= calculateLevel)
						{
							AudioManager.PlaySound("click");
							Call_Play_Screen(calculateLevel);
							return;
						}
						isTap = false;
					}
					else
					{
						isTap = false;
					}
				}
			}
		}
		/// <summary>
		/// Opens the pre-level panel for a global level. It resets GamePlay's targets,
		/// reinitialises GamePlay, loads the level data found at valid_levels[level - 1], and
		/// starts the panel's drop-in. calculateLevel must be at least 1 and within valid_levels.
		/// </summary>
		private void Call_Play_Screen(int calculateLevel)
		{
				GamePlay.Instance._list_of_target.Clear();
				GamePlay.Instance.Initialize();
				LevelMatrix.Instance.Level(GamePlay.Instance.valid_levels[(calculateLevel-1)]);
				isPlayScreen = true;
				// Any running panel tween is killed and Location is set 500 pixels above rest
				// before a 1.5-second elastic tween on the object starts toward 0.
				screenManager.tweenManager.killTarget(_tweenObject);
			    _tweenObject.Location = new Vector2(0,-500);
				Timeline timeline  = Timeline.createSequence ().beginSequence ().push (Tween.to (_tweenObject, 1, 1.5f).target (0).ease (TweenEquations.easeOutElastic)).end ();
				timeline.start(screenManager.tweenManager);
		}
		/// <summary>
		/// Back closes the panel if it is open, leaving selected_power as chosen; otherwise it
		/// returns to MainPage.
		/// </summary>
		public void onBackKey()
		{
			if(isPlayScreen)
			{
				isPlayScreen = false;
			}
			else{
				screenManager.setCurrentScreen (MainPage.Instance, false, false);
			}
		}
	}
}
