/*
 * Draws the tutorial hint chosen by helpTextNumber on top of the finished frame. A step may dim
 * the screen, redraw the pieces it talks about above the dimming, stretch a highlight sprite over
 * them and place the pointing hand. It then sets the hint text, box position and scales. A shared
 * tail draws the box, the text lines and the Continue button from those values. Draw calls this
 * last, only while is_help is set, so it covers the board, effects and tray; the tap handler in
 * Update tests the same Continue rectangle, so the box geometry here and there must change
 * together.
 */
#region

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using MonoGame.Extended.BitmapFonts;

#endregion

namespace Toy_Blast
{
    internal sealed partial class GamePlay : Shared.GameScreen
    {
        /// <summary>
        /// Runs every frame while the hint is open, so every value below is worked out again each
        /// frame. The assignments in the switch only write the hint layout fields xHelp, yHelp,
        /// help_box_scale, eyePostion and eyeScale.
        /// </summary>
        private void DrawHelpPortrait()
        {
            // Lines of the hint are separated by '#', and the tail splits on it. An unlisted step
            // number leaves this empty, which still gives one blank line in an empty box with its
            // Continue button.
            var help_string = "";
            // Full-size box for a step number that matches no case; each case then sets its own
            // scale.
            help_box_scale = 1.0f;
            // index does two jobs: the tray steps set it to the slot number, and the tail reuses
            // it as the line counter.
            var index = 0;

            // Both start at -1. The step that looks for a rocket compares help_row against -1
            // after the first call to decide whether to try the vertical rocket.
            var help_row = -1;
            var help_col = -1;
            // Default text size. Steps with longer or more lines lower it to between 0.30 and 0.37
            // so the lines fit the box.
            var text_scale = 0.40f;
            // Each case is one step from the layout's help_steps. ShowNextHelp sets helpTextNumber
            // to the step, and Update sets it back to 0 when Continue is tapped, which matches no
            // case.
            switch (helpTextNumber)
            {
                // The first step draws no dimming, so the whole board stays lit; DrawEye and
                // DrawHand are both given cell (1, 5).
                case 1:
                    eyePostion = new Vector2(273, 367);
                    eyeScale = new Vector2(5.7f, 1.3f);

                    DrawEye(1, 5);

                    help_string = "Tap on group of 2#or more cubes to#collect them!";

                    xHelp = 40;
                    // SimpleGem puts the box 450 pixels down the screen.
                    yHelp = SimpleGem;
                    help_box_scale = 1f;

                    DrawHand(1, 5);

                    break;

                // No dimming here either; the highlight goes on a fixed screen point rather than
                // on a cell, and no hand is drawn.
                case 2:
                    help_string = "Collect required#cubes to finish#the level!";

                    xHelp = 40;
                    yHelp = 160;
                    help_box_scale = 1f;
                    eyePostion = new Vector2(114, 55);
                    eyeScale = new Vector2(4.2f, 2.5f);
                    // The highlight is SpriteArray[3] drawn with its centre on eyePostion and
                    // stretched by eyeScale, so one sprite can cover a square cell or a long
                    // strip. With eyeScale (4.2, 2.5) it is 4.2 times its width and 2.5 times its
                    // height.
                    spriteBatch.Draw(SpriteArray[3], eyePostion, null, Color.White, 0, new Vector2(SpriteArray[3].Width / 2, SpriteArray[3].Height / 2), eyeScale,
                        SpriteEffects.None, 0f);

                    break;

                // Dims the screen to half brightness, then redraws five cells, which stand out
                // because they are drawn after the dimming. The hand points at (3, 3), one of the
                // five.
                case 3:

                    // Draw calls this method after the board, so this translucent black rectangle
                    // darkens everything already drawn. An alpha of 0.5 keeps half the brightness;
                    // the 0.75 of later steps leaves a quarter.
                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.5f);
                    // DrawGems takes (row, column); these five cells are the group of five the
                    // hint asks the player to tap.
                    DrawGems(3, 2);
                    DrawGems(3, 3);
                    DrawGems(3, 4);
                    DrawGems(2, 3);
                    DrawGems(2, 4);
                    eyePostion = new Vector2(258, 395);
                    eyeScale = new Vector2(4.6f, 2.7f);
                    spriteBatch.Draw(SpriteArray[3], eyePostion, null, Color.White, 0, new Vector2(SpriteArray[3].Width / 2, SpriteArray[3].Height / 2), eyeScale,
                        SpriteEffects.None, 0f);

                    help_string = "Try matching 5#cubes to see#what happens!";
                    xHelp = 40;
                    yHelp = 110;
                    help_box_scale = 1f;

                    DrawHand(3, 3);


                    break;

                // ShowNextHelp opens this step only when Has finds a horizontal or vertical
                // rocket, so one of the two lookups below is expected to give a cell.
                case 4:

                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.5f);
                    // The out parameters carry back a cell and overwrite the -1 start values.
                    Draw_Help_element("Move_Horizontal_Blast", out help_row, out help_col);

                    // This is the fallback when no horizontal rocket result comes back in
                    // help_row. The same position is then taken from a vertical rocket instead.
                    if (help_row == -1)
                    {
                        Draw_Help_element("Move_Vertical_Blast", out help_row, out help_col);
                    }

                    // The column drives the screen X and the row drives the screen Y. For example,
                    // with leftGap 20, imageWidth 60 and help_col = 2, X = 20 + 120 + 30 = 170, the
                    // centre of that cell.
                    eyePostion = new Vector2(leftGap + help_col * imageWidth + imageWidth / 2, upperGap + help_row * imageHeight + imageHeight / 2);
                    eyeScale = new Vector2(2.7f, 2.6f);
                    spriteBatch.Draw(SpriteArray[3], eyePostion, null, Color.White, 0, new Vector2(SpriteArray[3].Width / 2, SpriteArray[3].Height / 2), eyeScale,
                        SpriteEffects.None, 0f);

                    help_string = "Great! Now click#the Rocket to#see what it does!";


                    xHelp = 40;
                    yHelp = 140;
                    help_box_scale = 1f;

                    // The hand goes on the same cell the highlight covers.
                    DrawHand(help_row, help_col);
                    // Adds the path the rocket will clear, drawn over the dimming.
                    DrawRocketChangeDirectionHelp();

                    break;

                // Seven cells are redrawn: rows 3 and 2 across columns 2 to 4, plus (1, 3). The
                // hand taps the middle cell, (2, 3).
                case 5:
                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.5f);
                    DrawGems(3, 2);
                    DrawGems(3, 3);
                    DrawGems(3, 4);
                    DrawGems(2, 2);
                    DrawGems(2, 3);
                    DrawGems(2, 4);
                    DrawGems(1, 3);
                    eyePostion = new Vector2(253, 394);
                    eyeScale = new Vector2(5.0f, 4.7f);
                    spriteBatch.Draw(SpriteArray[3], eyePostion, null, Color.White, 0, new Vector2(SpriteArray[3].Width / 2, SpriteArray[3].Height / 2), eyeScale,
                        SpriteEffects.None, 0f);

                    help_string = "Now click a#match of 7#cubes";

                    // A smaller box: 0.9 scales the box and its text area, and xHelp 80 moves it
                    // to the right.
                    xHelp = 80;
                    yHelp = 120;
                    help_box_scale = 0.9f;

                    DrawHand(2, 3);


                    break;

                // ShowNextHelp opens this step only when Has finds a Move_Bomb_Blast on the board.
                case 6:
                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.5f);
                    // Unlike the rocket step, this step has no fallback: the highlight and hand
                    // use whatever position this single call returns in help_row and help_col.
                    Draw_Help_element("Move_Bomb_Blast", out help_row, out help_col);

                    // The same cell-to-screen formula as CellCenter(help_row, help_col).
                    eyePostion = new Vector2(leftGap + help_col * imageWidth + imageWidth / 2, upperGap + help_row * imageHeight + imageHeight / 2);
                    eyeScale = new Vector2(2.7f, 2.6f);
                    spriteBatch.Draw(SpriteArray[3], eyePostion, null, Color.White, 0, new Vector2(SpriteArray[3].Width / 2, SpriteArray[3].Height / 2), eyeScale,
                        SpriteEffects.None, 0f);

                    help_string = "Excellent! Click#the BOMB to clear#its neighbours!";

                    xHelp = 40;
                    yHelp = 160;
                    help_box_scale = 1f;
                    // Three lines at 0.35: with the 50-pixel glyph of the tail's example, the line
                    // pitch is 0.35 * 50 * 1.1 = 19.25, so the block is about 58 pixels tall.
                    text_scale = 0.35f;
                    DrawHand(help_row, help_col);

                    break;

                // Nine cells form a 3 by 3 block in rows 2 to 4 and columns 3 to 5; the hand taps
                // its centre, (3, 4).
                case 7:
                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.5f);
                    DrawGems(4, 3);
                    DrawGems(4, 4);
                    DrawGems(4, 5);
                    DrawGems(3, 3);
                    DrawGems(3, 4);
                    DrawGems(3, 5);
                    DrawGems(2, 3);
                    DrawGems(2, 4);
                    DrawGems(2, 5);
                    eyePostion = new Vector2(248, 397);
                    // The tall scale (4.6, 6.1) stretches the highlight over all three rows of the
                    // block.
                    eyeScale = new Vector2(4.6f, 6.1f);
                    spriteBatch.Draw(SpriteArray[3], eyePostion, null, Color.White, 0, new Vector2(SpriteArray[3].Width / 2, SpriteArray[3].Height / 2), eyeScale,
                        SpriteEffects.None, 0f);

                    help_string = "Match 9 cubes to#create a very#special item!";

                    xHelp = 50;
                    yHelp = 110;
                    help_box_scale = 1f;

                    DrawHand(3, 4);

                    break;

                // This step shows only when Has finds Move_Color_Blast_2, the same piece name
                // looked up here, so only that colour of magnet is pointed at.
                case 8:
                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.5f);
                    Draw_Help_element("Move_Color_Blast_2", out help_row, out help_col);
                    eyePostion = new Vector2(leftGap + help_col * imageWidth + imageWidth / 2, upperGap + help_row * imageHeight + imageHeight / 2);
                    eyeScale = new Vector2(2.7f, 2.6f);
                    spriteBatch.Draw(SpriteArray[3], eyePostion, null, Color.White, 0, new Vector2(SpriteArray[3].Width / 2, SpriteArray[3].Height / 2), eyeScale,
                        SpriteEffects.None, 0f);

                    // Four lines, so text_scale drops to 0.35. With a 50-pixel glyph the pitch is
                    // 19.25 and the block 77 pixels tall, centred in the 130-pixel area 26.5
                    // pixels below its top.
                    help_string = "Amazing! Click the#Color Magnet to#collect every cubes#of that color!";

                    xHelp = 40;
                    yHelp = 180;
                    help_box_scale = 1f;
                    text_scale = 0.35f;
                    DrawHand(help_row, help_col);


                    break;

                // ShowNextHelp opens this step only when both a horizontal rocket and a bomb stand
                // on the board. Both are redrawn here without asking for their cells, and the hand
                // goes to the fixed cell (4, 5).
                case 9:

                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.5f);
                    Draw_Help_element("Move_Horizontal_Blast");
                    Draw_Help_element("Move_Bomb_Blast");
                    eyePostion = new Vector2(274, 440);
                    eyeScale = new Vector2(3.7f, 1.6f);
                    spriteBatch.Draw(SpriteArray[3], eyePostion, null, Color.White, 0, new Vector2(SpriteArray[3].Width / 2, SpriteArray[3].Height / 2), eyeScale,
                        SpriteEffects.None, 0f);

                    help_string = "Click 2 special#items to make#a special effect";

                    xHelp = 40;
                    yHelp = 180;
                    help_box_scale = 1f;

                    DrawHand(4, 5);

                    break;

                // No highlight or hand: the dimmed screen with the two named pieces redrawn is the
                // whole hint, and the box sits lower, at y 320.
                case 10:

                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    Draw_Help_element("Move_Toy_One");
                    Draw_Help_element("Move_Toy_Two");

                    help_string = "Bring the pets#to the ground#to collect them";

                    xHelp = 20;
                    yHelp = 320;
                    help_box_scale = 1f;

                    break;

                // First tray step, slot 0. The tray icon for slot i is _assets[14 + i], centred at
                // x 88 + 77 i and y 705. That is where DrawBooster draws the glow and where
                // PowerTap reads slot i, so the hand lands on the real button.
                case 11:
                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    // index 0 gives x 88; slots 1 to 4 in the later tray steps give 165, 242, 319
                    // and 396.
                    index = 0;
                    spriteBatch.Draw(_assets[14 + index], Vector2(88 + index * 77, 705), null, Color.White, 0, new Vector2(_assets[14 + index].Width / 2, _assets[14 + index].Height / 2), 0.38f,
                        SpriteEffects.None, 0f);
                    help_string = "Click here to#select the#Hammer!";

                    xHelp = 10;
                    // ColorGemIndex puts the box at y 500, above the tray at y 705.
                    yHelp = ColorGemIndex;
                    help_box_scale = 0.7f;
                    text_scale = 0.3f;
                    // The hand is drawn at the slot's own centre.
                    _hand_spine.Draw(spriteBatch, 88 + index * 77, 705);
                    break;

                // Follows the hammer pick: ShowNextHelp only reaches step 12 through PowerTap(0).
                // The hammer is already chosen, so the next board tap uses it, here on (4, 4).
                case 12:

                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.5f);
                    DrawGems(4, 4);
                    // Set before DrawEye; this step sets no eyePostion of its own.
                    eyeScale = new Vector2(3, 3);
                    DrawEye(4, 4);
                    help_string = "Click this cube#to blast it";

                    xHelp = 40;
                    yHelp = 190;
                    help_box_scale = 0.8f;
                    text_scale = 0.35f;
                    DrawHand(4, 4);


                    break;

                // Three cells of row 4 are redrawn together with the Move_Beach piece. The
                // highlight gets a wide 5 by 1.5 scale to cover the row of three.
                case 13:
                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.5f);
                    DrawGems(4, 3);
                    DrawGems(4, 4);
                    DrawGems(4, 5);
                    eyeScale = new Vector2(5, 1.5f);
                    DrawEye(4, 4);
                    Draw_Help_element("Move_Beach");

                    help_string = "Make a match next#to an acorn to#collect it";

                    xHelp = 40;
                    yHelp = 180;
                    help_box_scale = 1f;
                    text_scale = 0.37f;
                    DrawHand(4, 4);


                    break;

                // Tray slot 1, drawn at x 165 with a slightly smaller icon scale than slot 0.
                case 14:

                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    index = 1;
                    spriteBatch.Draw(_assets[14 + index], Vector2(88 + index * 77, 705), null, Color.White, 0, new Vector2(_assets[14 + index].Width / 2, _assets[14 + index].Height / 2), 0.35f,
                        SpriteEffects.None, 0f);

                    help_string = "Click here to#select the#Row Cleaner!";

                    xHelp = 5;
                    yHelp = 460;
                    help_box_scale = 0.8f;
                    text_scale = 0.35f;
                    _hand_spine.Draw(spriteBatch, 88 + index * 77, 705);
                    break;

                // Follows the row cleaner pick, PowerTap(1). Without dimming, the board and the
                // glowing slot stay visible. The highlight is stretched 24.1 wide and 1.3 high
                // into a band across one row, and the hand sits at the band's centre.
                case 15:
                    eyePostion = new Vector2(240, 440);
                    eyeScale = new Vector2(24.1f, 1.3f);
                    spriteBatch.Draw(SpriteArray[3], eyePostion, null, Color.White, 0, new Vector2(SpriteArray[3].Width / 2, SpriteArray[3].Height / 2), eyeScale,
                        SpriteEffects.None, 0f);

                    help_string = "Click here to#clear elements#of this row";

                    xHelp = 40;
                    // BombGem puts the box at y 480.
                    yHelp = BombGem;
                    help_box_scale = 0.8f;
                    text_scale = 0.35f;
                    _hand_spine.Draw(spriteBatch, eyePostion.X, eyePostion.Y);
                    break;

                // Redraws every on-board cell that has a bubble, then the bubble on top. It goes
                // bottom row first, as Draw does, so overlapping sprites stack the same way.
                // "None" marks a cell outside the board shape.
                case 16:
                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    for (var i = rows - 1; i >= 0; i--)
                    {
                        for (var j = 0; j < cols; j++)
                        {
                            if (_matrix[i, j] != "None" && _Bubble_matrix[i, j])
                            {
                                DrawGems(i, j);


                                // The bubble is drawn from _assets at the texture index stored in
                                // its ImageData, at full alpha rather than the half alpha Draw
                                // uses, so the highlighted bubbles look solid.
                                spriteBatch.Draw(_assets[_image_mapping_data["Bubble"].texture_index],
                                    Vector2(leftGap + j * imageWidth + imageWidth / 2, upperGap + i * imageHeight + imageHeight / 2),
                                    _sprites[_image_mapping_data["Bubble"].image_name]._source,
                                    Color.White,
                                    _sprites[_image_mapping_data["Bubble"].image_name].angle,
                                    _sprites[_image_mapping_data["Bubble"].image_name].center,
                                    _image_mapping_data["Bubble"].scale, SpriteEffects.None, 0f);
                            }
                        }
                    }


                    help_string = "Make a match#on the Bubble#to clear it";

                    xHelp = 40;
                    yHelp = 120;
                    help_box_scale = 0.83f;
                    text_scale = 0.35f;
                    DrawHand(2, 3);

                    break;

                // Tray slot 2 at x 242; the hand is drawn at the same point.
                case 17:

                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    index = 2;
                    spriteBatch.Draw(_assets[14 + index], Vector2(88 + index * 77, 705), null, Color.White, 0, new Vector2(_assets[14 + index].Width / 2, _assets[14 + index].Height / 2), 0.34f,
                        SpriteEffects.None, 0f);

                    help_string = "Click here to#select the#Column Cleaner!";

                    xHelp = 80;

                    yHelp = 480;
                    help_box_scale = 0.8f;
                    text_scale = 0.33f;
                    _hand_spine.Draw(spriteBatch, 88 + index * 77, 705);

                    break;

                // Follows the column cleaner pick, with no dimming. The highlight is stretched
                // 12.1 high and 1.3 wide into a band down one column.
                case 18:
                    eyePostion = new Vector2(247, 445);
                    eyeScale = new Vector2(1.3f, 12.1f);
                    spriteBatch.Draw(SpriteArray[3], eyePostion, null, Color.White, 0, new Vector2(SpriteArray[3].Width / 2, SpriteArray[3].Height / 2), eyeScale,
                        SpriteEffects.None, 0f);

                    help_string = "Click here to clear#elements of this#column";

                    xHelp = 50;
                    yHelp = 190;
                    help_box_scale = 0.85f;
                    text_scale = 0.33f;
                    DrawHand(4, 4);


                    break;

                // Three cells of row 3 are redrawn beside the Fixed_Brick piece; the hand taps the
                // middle one, (3, 2).
                case 19:

                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    DrawGems(3, 1);
                    DrawGems(3, 2);
                    DrawGems(3, 3);
                    Draw_Help_element("Fixed_Brick");

                    help_string = "Make a match next#to purple stone#to break it";

                    xHelp = 20;
                    yHelp = 130;
                    help_box_scale = 0.89f;
                    text_scale = 0.33f;
                    DrawHand(3, 2);

                    break;

                // Tray slot 3 at x 319.
                case 20:

                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    index = 3;
                    spriteBatch.Draw(_assets[14 + index], Vector2(88 + index * 77, 705), null, Color.White, 0, new Vector2(_assets[14 + index].Width / 2, _assets[14 + index].Height / 2), 0.3f,
                        SpriteEffects.None, 0f);

                    help_string = "Click here to select#the Color Crystal!";

                    xHelp = 90;
                    yHelp = 480;
                    help_box_scale = 0.83f;
                    text_scale = 0.3f;

                    _hand_spine.Draw(spriteBatch, 88 + index * 77, 705);

                    break;

                // Follows the colour crystal pick: a plain highlight on (3, 4), with the hand on
                // the same cell.
                case 21:

                    eyeScale = new Vector2(2, 2);
                    DrawEye(3, 4);
                    help_string = "Click this cube to#collect or remove#all same color cubes";

                    xHelp = 40;
                    yHelp = 150;
                    help_box_scale = 0.88f;
                    text_scale = 0.3f;
                    DrawHand(3, 4);

                    break;

                // Redraws each on-board caged cell (CheckForCage) with the ice shine animation
                // over its centre at scale 0.55. Two more cells in column 0 follow, and the hand
                // taps (1, 0).
                case 22:

                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    for (var i = rows - 1; i >= 0; i--)
                    {
                        for (var j = 0; j < cols; j++)
                        {
                            if (_matrix[i, j] != "None" && CheckForCage(i, j))
                            {
                                DrawGems(i, j);
                                _ice_shine.Draw(spriteBatch, 0.0f,
                                    Vector2(leftGap + j * imageWidth + imageWidth / 2, upperGap + i * imageHeight + imageHeight / 2), 0.55f);
                            }
                        }
                    }

                    DrawGems(1, 0);
                    DrawGems(0, 0);
                    help_string = "Make a color match#next to Ice to#break it";

                    xHelp = 40;
                    yHelp = 380;
                    help_box_scale = 0.85f;
                    text_scale = 0.31f;
                    DrawHand(1, 0);

                    break;

                // Tray slot 4 at x 396, the last of the five slots.
                case 23:

                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    index = 4;
                    spriteBatch.Draw(_assets[14 + index], Vector2(88 + index * 77, 705), null, Color.White, 0, new Vector2(_assets[14 + index].Width / 2, _assets[14 + index].Height / 2), 0.35f,
                        SpriteEffects.None, 0f);

                    help_string = "Click here to#select the#Color Changer!";

                    xHelp = 120;
                    yHelp = 480;
                    help_box_scale = 0.8f;
                    text_scale = 0.3f;


                    _hand_spine.Draw(spriteBatch, 88 + index * 77, 705);

                    break;

                // Follows the colour changer pick; the next board tap records the cube for
                // ChooseColor.
                case 24:
                    eyeScale = new Vector2(2, 2);
                    DrawEye(4, 4);
                    help_string = "Click this cube#to change#its color";

                    xHelp = 40;
                    yHelp = 190;
                    help_box_scale = 0.8f;
                    text_scale = 0.33f;
                    DrawHand(4, 4);


                    break;

                // UsePower shows this step once the colour changer has its cube. It draws no
                // dimming and no pieces, so the colour choices DrawBooster has already drawn in
                // the strip from y 550 to 610 stay uncovered.
                case 25:

                    help_string = "Choose a color here to#change cube's color";

                    xHelp = 40;
                    yHelp = 320;
                    help_box_scale = 1f;


                    break;

                // Redraws each Fixed_Ice cell turned a further 90 degrees and 1.1 times taller on
                // Y. Both axes are also multiplied by scale_for_orientation.
                case 26:

                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    for (var i = rows - 1; i >= 0; i--)
                    {
                        for (var j = 0; j < cols; j++)
                        {
                            if (_matrix[i, j] == "Fixed_Ice")
                            {
                                // Sprite name and texture index come from the cell's ImageData;
                                // the source rectangle, angle and origin come from the matching
                                // SpriteFrame.
                                var sprite_key = _image_mapping_data[_matrix[i, j]].image_name;
                                var texture_key = _image_mapping_data[_matrix[i, j]].texture_index;
                                spriteBatch.Draw(_assets[texture_key],
                                    Vector2(leftGap + j * imageWidth + imageWidth / 2, upperGap + i * imageHeight + imageHeight / 2),
                                    _sprites[sprite_key]._source,
                                    Color.White,
                                    _sprites[sprite_key].angle + MathHelper.ToRadians(90),
                                    _sprites[sprite_key].center, Vector2(_image_mapping_data[_matrix[i, j]].scale * scale_for_orientation, _image_mapping_data[_matrix[i, j]].scale * 1.1f * scale_for_orientation), SpriteEffects.None, 0f);
                            }
                        }
                    }

                    help_string = "Watch out for the#Spider-Web.If you#don't clear it,the#web will expand.";

                    xHelp = 40;
                    // 270 - 10 evaluates to 260.
                    yHelp = 270-10;
                    help_box_scale = 0.9f;
                    text_scale = 0.35f;

                    break;

                // Four brick block pieces, Fixed_Brick_Block1 to Fixed_Brick_Block4, are each
                // redrawn by name.
                case 27:
                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    Draw_Help_element("Fixed_Brick_Block1");
                    Draw_Help_element("Fixed_Brick_Block2");
                    Draw_Help_element("Fixed_Brick_Block3");
                    Draw_Help_element("Fixed_Brick_Block4");


                    help_string = "Make a color match#next to a Chewing-#Gum to collect it.";

                    xHelp = 40;
                    yHelp = 170;
                    help_box_scale = 1f;
                    text_scale = 0.35f;

                    break;

                // Four cells are redrawn and no hand is placed: (1, 4), (4, 1), (4, 4) and (4, 7).
                // The hint only warns; nothing has to be tapped.
                case 28:
                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    DrawGems(1, 4);
                    DrawGems(4, 1);
                    DrawGems(4, 4);
                    DrawGems(4, 7);

                    help_string = "Clear the bomb#before it#explodes.";

                    xHelp = 40;
                    yHelp = 460;
                    help_box_scale = 0.8f;
                    text_scale = 0.33f;

                    break;

                // ColorGemIndex again puts the box at y 500.
                case 29:

                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    Draw_Help_element("Move_Pig_Bank");

                    help_string = "Treasure Chest can#be cleared with#Rocket or Bomb";

                    xHelp = 40;
                    yHelp = ColorGemIndex;
                    help_box_scale = 0.9f;
                    text_scale = 0.33f;

                    break;

                // Each item in _listOfRotor draws itself over the dimming.
                case 30:
                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    for (var i = 0; i < _listOfRotor.Count; i++)
                        _listOfRotor[i].Draw(spriteBatch);


                    help_string = "Match all colors#next to the#Cookie-Raindow#to collect it!";

                    xHelp = 40;
                    yHelp = 130;
                    help_box_scale = 0.9f;
                    text_scale = 0.33f;

                    break;

                case 31:

                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    Draw_Help_Contains_String("Hat");

                    help_string = "Match same color#next to a Magic#Egg to see#what's inside!";

                    xHelp = 40;
                    yHelp = 120;
                    help_box_scale = 0.9f;
                    text_scale = 0.32f;

                    break;

                case 32:

                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    Draw_Help_Contains_String("Crystal");

                    help_string = "These crystal cubes#changes color after#every move you#make!";

                    xHelp = 40;
                    yHelp = 60;
                    help_box_scale = 1f;
                    text_scale = 0.35f;

                    break;

                case 33:

                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    Draw_Help_element("Move_Easter_Egg");

                    help_string = "Make 2 matches next#to the Easter Egg#to get the chocolate!";

                    xHelp = 40;
                    yHelp = SimpleGem;
                    help_box_scale = 1f;
                    text_scale = 0.33f;

                    break;

                // Redraws the _listOfBowling items, as step 44 also does with its own text.
                case 34:
                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    for (var i = 0; i < _listOfBowling.Count; i++)
                        _listOfBowling[i].Draw(spriteBatch);

                    help_string = "Make matches next#to Brownie Plate#to collect brownies!";

                    xHelp = 20;
                    yHelp = 160;
                    help_box_scale = 1f;
                    text_scale = 0.35f;


                    break;

                case 35:
                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    DrawGems(0, 3);
                    DrawGems(1, 3);


                    help_string = "Match 2 Glass-Case#together to break#the glass!";

                    xHelp = 40;
                    yHelp = 90;
                    help_box_scale = 0.9f;
                    text_scale = 0.33f;

                    DrawHand(1, 3);

                    break;

                case 36:
                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    DrawGems(1, 3);
                    DrawGems(1, 4);


                    help_string = "Now match 2#breaked Glass-Case#to collect the#Butterfly!";

                    xHelp = 40;
                    yHelp = 90;
                    help_box_scale = 1f;
                    text_scale = 0.33f;

                    DrawHand(1, 3);

                    break;

                case 37:

                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    Draw_Help_element("Move_Thief_Pig");

                    help_string = "Clear the Closed#Treasure chest by#using Rocket or#Bomb two times!";

                    xHelp = 20;
                    yHelp = ColorGemIndex;
                    help_box_scale = 1f;
                    text_scale = 0.33f;

                    break;

                // Draws the upper layer of every fixed item rather than a chosen list.
                case 38:
                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    foreach (var fixedItem in _list_of_fixed_items)
                        fixedItem.DrawUpperLayer(spriteBatch);

                    help_string = "Watch out! The Spider#generates web and it#can not be cleared!";

                    xHelp = 20;
                    yHelp = 370;
                    help_box_scale = 1f;
                    text_scale = 0.32f;

                    break;

                // Draw_Help_Fixed_Items picks items by name, here Fixed_Toaster; step 48 asks for
                // two such names.
                case 39:

                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    Draw_Help_Fixed_Items("Fixed_Toaster");

                    help_string = "Make matches next#to the Cookie Jar#and collect the#cookies!";

                    xHelp = 40;
                    yHelp = 110;
                    help_box_scale = 0.9f;
                    text_scale = 0.32f;

                    break;

                // Six pieces, Move_Jar1 to Move_Jar6, are each redrawn by name.
                case 40:
                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    Draw_Help_element("Move_Jar1");
                    Draw_Help_element("Move_Jar2");
                    Draw_Help_element("Move_Jar3");
                    Draw_Help_element("Move_Jar4");
                    Draw_Help_element("Move_Jar5");
                    Draw_Help_element("Move_Jar6");

                    help_string = "Make a color match#next to a Candle#to collect it!";

                    xHelp = 30;
                    yHelp = 70;
                    help_box_scale = 0.95f;
                    text_scale = 0.33f;

                    break;

                case 41:
                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    Draw_Help_Fixed_Items("Fixed_Canon_One");

                    help_string = "Make 3 matches#next to the#Acorn-Generator#to create Acorns!";

                    xHelp = 40;
                    yHelp = SimpleGem;
                    help_box_scale = 0.9f;
                    text_scale = 0.35f;

                    break;

                case 42:

                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    Draw_Help_element("Move_Pumpkin_One");

                    help_string = "Make 3 matches next#to the chocolate to#collect the#Chocolate Cake!";

                    xHelp = 20;
                    yHelp = 60;
                    help_box_scale = 1f;
                    text_scale = 0.33f;

                    break;

                case 43:
                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    Draw_Help_Fixed_Items("Fixed_Washer_One");

                    help_string = "Make 3 matches#next to a Washer#to generate#Bubbles!";

                    xHelp = 20;
                    yHelp = 60;
                    help_box_scale = 0.9f;
                    text_scale = 0.35f;

                    break;

                case 44:
                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    for (var i = 0; i < _listOfBowling.Count; i++)
                        _listOfBowling[i].Draw(spriteBatch);

                    help_string = "Make a color match#next to Bowling Pins#to knock them down!";

                    xHelp = 20;
                    yHelp = 120;
                    help_box_scale = 1f;
                    text_scale = 0.33f;

                    break;

                // Redraws a Fixed_Metal with a bomb and a vertical rocket. ShowNextHelp only
                // checks the board for steps 4, 6, 8 and 9, so this step opens whether or not
                // those specials are there.
                case 45:

                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    Draw_Help_element("Fixed_Metal");
                    Draw_Help_element("Move_Bomb_Blast");
                    Draw_Help_element("Move_Vertical_Blast");

                    help_string = "This Brick can#be cleared with#Rocket or Bomb!";

                    xHelp = 40;
                    yHelp = 160;
                    help_box_scale = 0.9f;
                    text_scale = 0.35f;

                    break;

                case 46:
                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    Draw_Help_element("Move_Ufo_One");

                    help_string = "Match cubes next#to Apples twice#in a row to#collect them!";

                    xHelp = 40;
                    yHelp = 130;
                    help_box_scale = 0.9f;
                    text_scale = 0.35f;

                    break;

                case 47:

                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    Draw_Help_Fixed_Items("Fixed_Carton_One");

                    help_string = "Make 3 matches#next to an Egg#Maker to generate#Easter eggs!";

                    xHelp = 40;
                    yHelp = 80;
                    help_box_scale = 0.9f;
                    text_scale = 0.33f;

                    break;

                case 48:

                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    Draw_Help_Fixed_Items("Fixed_Toaster1");
                    Draw_Help_Fixed_Items("Fixed_Toaster2");

                    help_string = "Make a color match#next to Colored#Cookie jar to#collect the cookies!";

                    xHelp = 20;
                    yHelp = 55;
                    help_box_scale = 1f;
                    text_scale = 0.33f;

                    break;

                // help_box_scale 1.05 is the one box larger than full size, which gives its four
                // long lines more room.
                case 49:
                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    Draw_Help_element("Move_Crab");

                    help_string = "Butterfly swaps with a#cube on every move.#It can be cleared#with Rocket or Bomb!";

                    xHelp = 10;
                    yHelp = 120;
                    help_box_scale = 1.05f;
                    text_scale = 0.33f;

                    break;

                // Each item in _listOfStack draws itself over the dimming.
                case 50:

                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    for (var i = 0; i < _listOfStack.Count; i++)
                        _listOfStack[i].Draw(spriteBatch);


                    help_string = "Make a color match#with the topmost#ring next to#the Stacker toys!";

                    xHelp = 20;
                    yHelp = 150;
                    help_box_scale = 1f;
                    text_scale = 0.33f;

                    break;

                case 51:

                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    Draw_Help_element("Move_Soap");

                    help_string = "Clear Soap with#Rocket or Bomb#to create Bubbles!";

                    xHelp = 40;
                    yHelp = 180;
                    help_box_scale = 0.9f;
                    text_scale = 0.33f;

                    break;

                case 52:
                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    Draw_Help_Fixed_Items("Fixed_LaunchPad_One");

                    help_string = "Make 3 matches#next to a Launch-#Pad to launch#Rocket Toy!";

                    xHelp = 40;
                    yHelp = 150;
                    help_box_scale = 0.9f;
                    text_scale = 0.33f;

                    break;

                case 53:

                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    Draw_Help_Contains_String("Fly");

                    help_string = "Make 2 color#matches next to#a box to break it!";

                    xHelp = 20;
                    yHelp = 60;
                    help_box_scale = 1f;
                    text_scale = 0.35f;

                    break;

                case 54:
                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    Draw_Help_Contains_String("Teddy");

                    help_string = "Put Teddy Bear#in the box#to collect it!";

                    xHelp = 40;
                    yHelp = 80;
                    help_box_scale = 0.8f;
                    text_scale = 0.33f;

                    break;

                // Gives the full piece name Move_Shell to the same lookup that steps 31, 32 and 53
                // give shorter names.
                case 55:
                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    Draw_Help_Contains_String("Move_Shell");


                    help_string = "Make a match next to#a Jar to colour it,#then make a color#match to collect it!";

                    xHelp = 30;
                    yHelp = 10;
                    help_box_scale = 0.95f;
                    text_scale = 0.30f;

                    break;

                case 56:

                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    Draw_Help_Fixed_Items("Fixed_Coin_One");

                    help_string = "Make 4 matches#next to ice stone#to collect a Coin!";

                    xHelp = 30;
                    yHelp = 50;
                    help_box_scale = 1f;
                    text_scale = 0.35f;

                    break;

                case 57:
                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    Draw_Help_Contains_String("Move_Gum");

                    help_string = "Make 2 matches next#to a Cream Cup#to collect it!";

                    xHelp = 25;
                    yHelp = 40;
                    help_box_scale = 1f;
                    text_scale = 0.33f;

                    break;

                // Each item in _listOfStatue draws itself over the dimming.
                case 58:
                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    foreach (var fixedItem in _listOfStatue)
                        fixedItem.Draw(spriteBatch);

                    help_string = "Use Rocket or Bomb#three times to break#the stone and collect#a Ring!";

                    xHelp = 25;
                    yHelp = 40;
                    help_box_scale = 1f;
                    text_scale = 0.33f;

                    break;

                case 59:

                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    Draw_Help_element("Move_Duck_Yes");

                    help_string = "Make a match next#to a Duck before#it disappears!";

                    xHelp = 40;
                    yHelp = 80;
                    help_box_scale = 0.9f;
                    text_scale = 0.33f;

                    break;

                // The box sits low, at y 280, like the other step about bringing pieces to the
                // ground.
                case 60:
                    spriteBatch.Draw(screenManager.blank, Rectangle(0, 0, Device_Width, Device_Height), Color.Black*0.75f);
                    Draw_Help_element("Move_Ginger");

                    help_string = "Bring the Caterpillers#to the ground to#collect them!";

                    xHelp = 25;
                    yHelp = 280;
                    help_box_scale = 1f;
                    text_scale = 0.33f;

                    break;
            }


            // The text area is 215 by 130 before scaling. The int cast truncates, so scale 0.83
            // gives 178 by 107.
            var width = (int) (215*help_box_scale);
            var height = (int) (130*help_box_scale);
            // The box image itself, scaled by the same factor and also truncated; its right and
            // bottom edges place the Continue button.
            var image_width = (int) (SpriteArray[5].Width*help_box_scale);
            var image_height = (int) (SpriteArray[5].Height*help_box_scale);
            // Line pitch is the scaled height of one glyph plus 10% spacing. It is measured on "W"
            // rather than on each line, so every line gets the same pitch. With the default
            // text_scale of 0.40 and a 50-pixel glyph, line_height is 0.40 * 50 * 1.1 = 22.
            var line_height = text_scale*NEW_FONT.MeasureString("W").Height*1.1f;
            // The text area starts 210 by 50 pixels into the box at full scale, or 168 by 40 at
            // scale 0.8.
            var xAxis = 210f*help_box_scale;
            var yAxis = 50f*help_box_scale;

            // The box is drawn first so the text and button go on top; its top-left corner is
            // (xHelp, yHelp).
            spriteBatch.Draw(SpriteArray[5], Rectangle(xHelp, yHelp, image_width, image_height), Color.White);
            // One line per '#'-separated part; text with no '#' gives a single line.
            var lines = help_string.Split('#');

            // index restarts at 0 here, overwriting the tray slot set above, which is no longer
            // needed.
            for (index = 0; index < lines.Length; index++)
            {
                // Each line is centred on its own inside a width-by-height area offset by (xAxis,
                // yAxis) from the box corner. The whole block is centred vertically in that area.
                // For example, with scale 1, 3 lines and line_height 22, the first line sits at
                // yHelp + 50 + (130 - 66) / 2 = yHelp + 82. The next lines follow at +22 and +44.
                // MeasureString gives unscaled size, so it is multiplied by text_scale to match
                // the scale passed to DrawString.
                spriteBatch.DrawString(NEW_FONT, lines[index],
                    Vector2(xHelp + xAxis + (width - text_scale*NEW_FONT.MeasureString(lines[index]).Width)/2f,
                        yHelp + yAxis + (height - lines.Length*line_height)/2f + index*line_height), Color.White, 0.0f, Vector2(0, 0), text_scale, SpriteEffects.None, 0f);
            }

            // The Continue button sits at the box's right edge, its top half over the box and its
            // bottom half below it. Update tests a rectangle built from these same values to close
            // the hint, so the two must change together.
            spriteBatch.Draw(_assets[25], Vector2(xHelp + image_width - _assets[25].Width, yHelp + image_height - _assets[25].Height/2), Color.White);

            // The label uses a fixed 0.4 scale, not text_scale. It is centred across the button's
            // width and placed 13 pixels below the button's top.
            spriteBatch.DrawString(NEW_FONT, "Continue", Vector2(xHelp + image_width - _assets[25].Width + (_assets[25].Width - 0.4f*NEW_FONT.MeasureString("Continue").Width)/2f,
                yHelp + image_height - _assets[25].Height/2 + 13),
                Color.White, 0.0f, Vector2(0, 0), 0.4f, SpriteEffects.None, 0f);
        }
    }
}
