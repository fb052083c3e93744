/*
 * Draws the game screen's overlays, header, score bar, power-up tray and board outline, and holds
 * a few board lookup helpers. Board cells are strings in _matrix[row, col], and each cell's screen
 * position is leftGap/upperGap plus column/row times imageWidth/imageHeight. DrawHeader draws the
 * header from back to front and ends by calling DrawPower, so the portrait tray is drawn as part
 * of the header. InterSectWithBar and DrawHeader share the starImage and _star_xy arrays: a star
 * is drawn while its entry is 1 and is earned once when it turns to 0. DrawBorder and DrawCorner
 * read borderMatrix to outline playable cells next to "None" cells and along the grid edges.
 */
using System;
using MonoGame.Extended.BitmapFonts;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Toy_Blast;
using TweenAccesors;
using TweenEngine;


namespace Toy_Blast
{
    internal sealed partial class GamePlay : Shared.GameScreen
    {
        #region Draw Function

        /// <summary>
        /// Draws SpriteArray[3] with its origin at the sprite's center, so it sits on the cell
        /// center shifted right by 3 and down by 5 (times scale_for_orientation). Example: leftGap
        /// 10, imageWidth 60, col 2 gives x = 10 + 120 + 30 + 3*scale.
        /// </summary>
        void DrawEye(int _row, int _col)
        {
            spriteBatch.Draw(SpriteArray[3], new Vector2(leftGap + _col * imageWidth + imageWidth / 2 + 3 * scale_for_orientation,
                                                        upperGap + _row * imageHeight + imageHeight / 2+5*scale_for_orientation),
                                                        null, Color.White, 0, new Vector2(SpriteArray[3].Width/2,SpriteArray[3].Height/2),
                                                        eyeScale, SpriteEffects.None,0);
        }

        /// <summary>
        /// Passes the exact cell center to the hand animation, with no offset, unlike DrawEye.
        /// </summary>
        void DrawHand(int _row, int _col)
        {
            _hand_spine.Draw(spriteBatch, leftGap + _col * imageWidth + imageWidth / 2, upperGap + _row * imageHeight + imageHeight / 2);
        }

        /// <summary>
        /// Redraws through DrawGems every cell whose string equals help_element exactly, scanning
        /// from the bottom row upward. Because "None" cells are skipped first, passing "None" draws
        /// nothing.
        /// </summary>
        private void Draw_Help_element(string help_element)
        {
            for (int i = rows - 1; i >= 0; i--)
            {
                for (int j = 0; j < cols; j++)
                {
                    if (_matrix[i, j] != "None" )
                    {
                        if (_matrix[i, j] == help_element)
                        {
                            DrawGems(i, j);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Two passes: every matching item's base layer is issued before any upper layer, so no
        /// item's base is drawn after another item's upper layer within this call.
        /// </summary>
        void Draw_Help_Fixed_Items(string item_name)
        {
            for (int i = 0; i < _list_of_fixed_items.Count; i++)
            {
                if (_list_of_fixed_items[i].Matrix_value==item_name)
                {
                    _list_of_fixed_items[i].Draw(spriteBatch);
                }
            }

            for (int i = 0; i < _list_of_fixed_items.Count; i++)
            {
                if (_list_of_fixed_items[i].Matrix_value == item_name)
                {
                    _list_of_fixed_items[i].DrawUpperLayer(spriteBatch);
                }
            }
        }

        /// <summary>
        /// Substring match instead of equality, so a prefix such as "Move_Block" also selects
        /// "Move_Block1" to "Move_Block6".
        /// </summary>
        private void Draw_Help_Contains_String(string help_element)
        {
            for (int i = rows - 1; i >= 0; i--)
            {
                for (int j = 0; j < cols; j++)
                {
                    if (_matrix[i, j].Contains(help_element))
                    {
                        DrawGems(i, j);
                    }
                }
            }
        }

        /// <summary>
        /// Same drawing as the one-argument overload, but also reports a matched cell. The scan
        /// runs rows from last to first and columns left to right, so the cell left in row/col is
        /// the last one visited: the rightmost match in the lowest-index row. Both stay -1 when
        /// nothing matches.
        /// </summary>
        private void Draw_Help_element(string help_element, out int row,out int col)
        {
            row = -1; col = -1;
            for (int i = rows - 1; i >= 0; i--)
            {
                for (int j = 0; j < cols; j++)
                {
                    if (_matrix[i, j] != "None")
                    {
                        if (_matrix[i, j] == help_element)
                        {
                            row = i;
                            col = j;
                            DrawGems(i, j);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the same cell as the drawing overload (rightmost match in the lowest-index row)
        /// but draws nothing. There is no "None" guard here, so searching for "None" can return a
        /// cell; no match leaves -1, -1.
        /// </summary>
        private void Get_Help_element_Available(string help_element, out int row, out int col)
        {
            row = -1; col = -1;
            for (int i = rows - 1; i >= 0; i--)
            {
                for (int j = 0; j < cols; j++)
                {
                    if (_matrix[i, j]== help_element)
                    {
                        row = i;
                        col = j;
                    }
                }
            }
        }
       
        private void DrawTextDialogue()
        {
            // The bonus or win dialogue takes priority: it dims the whole screen to 70% black,
            // draws the bonus panel, and returns, so the no-more-match banner is not drawn in the
            // same frame.
            if (showMovesBonusText || show_you_win_text)
            {
                spriteBatch.Draw(screenManager.blank, new Rectangle(0 , 0 , Device_Width,Device_Height),
                                       Color.Black * 0.7f);
                _bonus_time.Draw(spriteBatch, screenManager, moves_bonus_position);
                return;
            }

            if (noMoreMatchText)
            {
                // The sprite is rotated about an origin taken from half of _assets[27]'s size, at
                // the position, color and scale held by _no_more_match.
                spriteBatch.Draw(_no_more_match._image, _no_more_match.getPosition(), null, _no_more_match.getColor(),
                                0f, new Vector2(_assets[27].Width/2, _assets[27].Height/2), _no_more_match.getScale(), SpriteEffects.None, 0);
                // ShowScreen runs on every frame while noMoreMatchText stays set.
                this.ShowScreen();
            }
        }

        /// <summary>
        /// Checks each of the three stars that is still unearned (starImage[i] == 1) against its
        /// threshold in _intersect_xy, using score plus 158. Example: threshold 300 and score 150
        /// give 308 &gt;= 300, so the star is earned. It plays a sound, queues a star animation,
        /// spawns particles at _star_xy[i], and sets starImage[i] to 0 so the star never fires
        /// again.
        /// </summary>
        public void InterSectWithBar(float score)
        {
            for (int i = 0; i < 3; i++)
            {
                if (score + 158 >= _intersect_xy[i] && (starImage[i] == 1))
                {
                    Shared.AudioManager.PlaySound("star_earn");
                    _star_anim.Add(new Xml_Animation(0, 0, "star_anim", true));
                    starImage[i] = 0;
                    _supernova_particle_effects.Add(new Code_Files.SuperNova_Particle_Effect("game_star", _star_xy[i]));
                    if (i == 0)
                    {
                        // Only the first star changes the static stepSize, multiplying it by 0.3
                        // (for example 1.0 becomes 0.3). Later stars leave it unchanged.
                        GamePlay.stepSize = 0.3f * GamePlay.stepSize;
                    }
                }
            }
        }

        /// <summary>
        /// _tweenObject drives two values here: Location.Y is the dimming alpha, and Location.X is
        /// the vertical slide offset of the panel. goal_slots has 4 entries, so more than 4 goals
        /// would index out of range.
        /// </summary>
        private void DrawGoalAlertScreen()
        {
            spriteBatch.Draw(screenManager.blank, new Rectangle(0, 0, Device_Width, Device_Height), Color.Black * _tweenObject.Location.Y);
            Vector2[] goal_slots = new Vector2[4];
            goal_slots[0] = new Vector2(300, 130);
            goal_slots[1] = new Vector2(370, 130);
            goal_slots[2] = new Vector2(310, 190);
            goal_slots[3] = new Vector2(380, 190);

            // This overwrites the shared _assets[0] slot, so anything else that reads _assets[0]
            // afterwards sees the panel sprite.
            _assets[0] = SpriteArray[29];

            // xPos/yPos are the panel's top-left corner computed from its unscaled size, while the
            // panel itself is drawn at 0.7 scale around the center. Goal slots and text offsets
            // are therefore measured from the unscaled corner. Example: width 480 and panel width
            // 400 give xPos 40.
            float xPos = (Device_Width - _assets[0].Width) / 2;
            float yPos = (Device_Height - _assets[0].Height) / 2 + _tweenObject.Location.X;

            spriteBatch.Draw(_assets[0], new Vector2(Device_Width / 2, Device_Height / 2 + _tweenObject.Location.X),
                null, Color.White, 0, new Vector2(_assets[0].Width / 2, _assets[0].Height / 2), 0.7f, SpriteEffects.None, 0);
            // Centers "GOAL" by subtracting its width at 0.59 scale from the screen width and
            // halving, then nudges it 2 pixels right.
            spriteBatch.DrawString(Bitmap_Font, "GOAL", new Vector2((Device_Width - 0.59f * Bitmap_Font.MeasureString("GOAL").Width) /2 +2, yPos + 72), Color.Orange, 0,
                            new Vector2(0, 0), 0.59f, SpriteEffects.None, 0);

            for (int i = 0; i < _list_of_target.Count; i++)
            {
                _list_of_target[i].Draw(spriteBatch, goal_slots[i] + new Vector2(xPos, yPos), 1f);
                // Each count is centered in a 50-pixel box that starts 14 pixels right of its
                // slot: x = slot.X + xPos + 14 + (50 - 0.6*textWidth)/2.
                spriteBatch.DrawString(Bitmap_Font, _list_of_target[i]._level_display_count + "", new Vector2(goal_slots[i].X + xPos + 14 + (50 - 0.6f * Bitmap_Font.MeasureString(_list_of_target[i]._level_display_count + "").Width) / 2, goal_slots[i].Y + yPos + 30), Color.White, 0,
                             new Vector2(0, 0), 0.6f, SpriteEffects.None, 0);
            }
        }

        private void DrawHeader(GameTime gameTime)
        {
            #region DrawCommonHeaderObjects

            // The header background is drawn first so every later header element is drawn over it.
            spriteBatch.Draw(SpriteArray[11], new Vector2(Device_Width / 2, 80), null, Color.White, 0,
                new Vector2(SpriteArray[11].Width / 2, SpriteArray[11].Height / 2), 1f, SpriteEffects.None, 0);

            // Labels and values are centered in 120-pixel columns starting at x = 50 and x = 315,
            // using start + (120 - scale*width)/2. Example: "Score" measured at 100 pixels becomes
            // 45 at 0.45 scale, so x = 315 + 37.5 = 352.5.
            spriteBatch.DrawString(Bitmap_Font, "TARGET", new Vector2(50 + (120 - 0.45f * Bitmap_Font.MeasureString("TARGET").Width) / 2, 12), Color.White, 0,
                new Vector2(0, 0), 0.45f, SpriteEffects.None, 0);

            spriteBatch.DrawString(Bitmap_Font, "Score", new Vector2(315 + (120 - 0.45f * Bitmap_Font.MeasureString("Score").Width) / 2, 12), Color.White, 0,
                new Vector2(0, 0), 0.45f, SpriteEffects.None, 0);
            spriteBatch.DrawString(Bitmap_Font, levelScore + "", new Vector2(315 + (120 - 0.55f * Bitmap_Font.MeasureString(levelScore + "").Width) / 2, 36), Color.Orange, 0,
                new Vector2(0, 0), 0.55f, SpriteEffects.None, 0);

            spriteBatch.DrawString(Bitmap_Font, "Moves", new Vector2(315 + (120 - 0.45f * Bitmap_Font.MeasureString("Moves").Width) / 2, 66), Color.White, 0,
                new Vector2(0, 0), 0.45f, SpriteEffects.None, 0);
            // The move count uses full scale (1f), larger than the 0.55 used for the score.
            spriteBatch.DrawString(Bitmap_Font, moves + "", new Vector2(315 + (120 - 1f * Bitmap_Font.MeasureString(moves + "").Width) / 2, 90), Color.Orange, 0,
                new Vector2(0, 0), 1f, SpriteEffects.None, 0);

            #endregion
            #region drawTarget
            for (int i = 0; i < _list_of_target.Count; i++)
            {
                _list_of_target[i].Draw(spriteBatch);
            }
            #endregion


            #region Panda
            DrawPanda();
            #endregion


            // SpriteArray[10] is drawn after the targets and the panda, so it lies over them in
            // draw order.
            spriteBatch.Draw(SpriteArray[10], new Vector2(Device_Width / 2, 80), null, Color.White, 0,
                new Vector2(SpriteArray[10].Width / 2, SpriteArray[10].Height / 2), 1f, SpriteEffects.None, 0);


            #region Bar

            // Bar background at y 160, centered horizontally by its own width.
            spriteBatch.Draw(_assets[23], new Vector2((Device_Width - _assets[23].Width) / 2, 160), Color.White);

            // The source rectangle shows only the leftmost bar_length + 27 pixels of the fill
            // texture, so the fill grows from the left as bar_length rises. The fill is aligned to
            // the background's x position and sits 4.5 pixels higher.
            spriteBatch.Draw(_assets[24], new Vector2( (Device_Width - _assets[23].Width) / 2, 155.5f),
                new Rectangle(0, 0, (int)bar_length + 27, _assets[24].Height), Color.White);

            for (int i = 0; i < 3; i++)
            {
                // Only unearned stars are drawn, as the static sprite star[1] at 0.12 scale.
                // Earned ones are left to their animation.
                if (starImage[i] == 1)
                {
                    spriteBatch.Draw(Shared.LevelPage.star[1], _star_xy[i], null, Color.White,
        0, new Vector2(Shared.LevelPage.star[starImage[i]].Width / 2, Shared.LevelPage.star[starImage[i]].Height / 2),
        0.12f, SpriteEffects.None, 0);               }
            }

            for (int i = 0; i < _star_anim.Count; i++)
            {
                // Animation i is drawn at star slot i, so the list index is used as the star
                // position.
                _star_anim[i].Draw(spriteBatch, 0, _star_xy[i], 0.35f);
            }
            #endregion

            #region fLEVEL
            spriteBatch.Draw(SpriteArray[30], new Vector2(50, 190), null, Color.White, 0,
                new Vector2(SpriteArray[30].Width / 2, SpriteArray[30].Height / 2), 0.55f, SpriteEffects.None, 0);
            spriteBatch.DrawString(NEW_FONT, "LEVEL" , new Vector2(30 , 175), Color.White, 0,
                  new Vector2(0, 0), 0.25f, SpriteEffects.None, 0);
            // Centers the level number under "LEVEL" by halving the difference between the label
            // width at 0.25 scale and the number width at 0.35 scale, then adding that to the
            // label's x of 30.
            spriteBatch.DrawString(NEW_FONT, levelNumber + "", new Vector2(30 + (0.25f * NEW_FONT.MeasureString("LEVEL").Width - 0.35f * NEW_FONT.MeasureString(levelNumber + "").Width) / 2, 190), Color.White, 0,
                  new Vector2(0, 0), 0.35f, SpriteEffects.None, 0);

            #endregion

            DrawPower(gameTime);
        }

        void DrawPanda()
        {
            // The panda is drawn at the fixed header point (240, 148).
            panda_game.Draw(spriteBatch, 240f, 148f);
        }

        /// <summary>
        /// Portrait power-up tray. There are five slots 77 pixels apart, and slotScales must have
        /// one entry per slot. An empty stock shows the _assets[7] icon instead of the count. An
        /// inactive slot shows the locked sprite _assets[19].
        /// </summary>
        void DrawPower(GameTime gameTime)
        {
            // Tray background centered at x = Device_Width/2, y = 700, at 0.7 scale.
            spriteBatch.Draw(SpriteArray[4], new Vector2(Device_Width/2, 700), null, Color.White, 0,
                new Vector2(SpriteArray[4].Width / 2, SpriteArray[4].Height / 2), 0.7f, SpriteEffects.None, 0);
            float[] slotScales = { 0.38f, 0.35f, 0.34f, 0.3f, 0.35f };
            for (int i = 0; i < 5; i++)
            {
                if (is_power_active[i])
                {
                    // Slot icons come from _assets[14] to _assets[18]. Slot i sits at x = 88 +
                    // 77*i, so slot 4 is at 396.
                    spriteBatch.Draw(_assets[14 + i], new Vector2(88 + i * 77, 705), null, Color.White, 0,
                        new Vector2(_assets[14 + i].Width / 2, _assets[14 + i].Height/2), slotScales[i], SpriteEffects.None, 0);
                     // Stock counts live in the shared Shared.MainPage._power_count array, indexed
                     // by slot.
                     if (Shared.MainPage._power_count[i] == 0)
                        spriteBatch.Draw(_assets[7], new Vector2(97 + i * 77, 710), null, Color.White, 0, new Vector2(0, 0), 0.65f, SpriteEffects.None, 0);
                    else
                        spriteBatch.DrawString(Bitmap_Font,Shared.MainPage._power_count[i]+"", new Vector2(93 + i * 76.5f, 707), Color.White, 0, new Vector2(0, 0), 0.7f, SpriteEffects.None, 0);

                }
                else
                {
                    spriteBatch.Draw(_assets[19], new Vector2(88 + i * 77, 705), null, Color.White, 0, new Vector2(_assets[19].Width / 2, _assets[19].Height / 2), 0.6f, SpriteEffects.None, 0);
                }
            }
            // The free-coins video offer is updated and drawn each frame, only while an ad is
            // available, with its labels drawn over it.
            if (screenManager.Is_Any_Vidoe_Ad_Available())
            {
                 _video_ad.UpdatePosition(gameTime);
              _video_ad.Draw(gameTime, spriteBatch, this.screenManager, new Vector2(433, 200));
                spriteBatch.DrawString(Bitmap_Font, "Free", new Vector2(420, 200 - 8),
                                   Color.White, 0, new Vector2(0, 0), 0.4f, SpriteEffects.None, 0);
                spriteBatch.DrawString(Bitmap_Font, "Coins", new Vector2(415, 204 + 1), Color.White, 0, new Vector2(0, 0), 0.4f, SpriteEffects.None, 0);
            }


            // Ring tools from active color blasts are drawn after the tray, so they appear on top
            // of it.
            for (int i = 0; i < _list_of_color_blast.Count; i++)
            {
                if (_list_of_color_blast[i].is_ring_tool)
                {
                    _list_of_color_blast[i].DrawOverRing(spriteBatch);
                }
            }

        }

        /// <summary>
        /// Landscape version of the tray: the background is rotated 90 degrees at x = 710 with
        /// scale (0.7, 0.79). Slots run down the screen at y = 88 + 77*i, and counts are drawn in
        /// orange. This method has no video-ad offer.
        /// </summary>
        void DrawPowerLandScape(GameTime gameTime)
        {
            spriteBatch.Draw(SpriteArray[4], new Vector2(710, Device_Height / 2), null, Color.White, MathHelper.ToRadians(90), new Vector2(SpriteArray[4].Width / 2, SpriteArray[4].Height / 2), new Vector2(0.7f, 0.79f), SpriteEffects.None, 0);
            float[] slotScales = { 0.38f, 0.35f, 0.34f, 0.3f, 0.35f };
            for (int i = 0; i < 5; i++)
            {
                if (is_power_active[i])
                {
                    spriteBatch.Draw(_assets[14 + i], new Vector2(705, 88 + i * 77), null, Color.White, 0,
                        new Vector2(_assets[14 + i].Width / 2, _assets[14 + i].Height / 2), slotScales[i], SpriteEffects.None, 0);
                    if (Shared.MainPage._power_count[i] == 0)
                        spriteBatch.Draw(_assets[7], new Vector2(715, 95 + i * 77), null, Color.White, 0, new Vector2(0, 0), 0.52f, SpriteEffects.None, 0);
                    else
                        spriteBatch.DrawString(Bitmap_Font, Shared.MainPage._power_count[i] + "", new Vector2(712, 93 + i * 76.5f), Color.Orange, 0, new Vector2(0, 0), 0.7f, SpriteEffects.None, 0);

                }
                else
                {
                    spriteBatch.Draw(_assets[19], new Vector2(705, 88 + i * 77), null, Color.White, 0, new Vector2(_assets[19].Width / 2, _assets[19].Height / 2), 0.6f, SpriteEffects.None, 0);
                }
            }

            for (int i = 0; i < _list_of_color_blast.Count; i++)
            {
                if (_list_of_color_blast[i].is_ring_tool)
                {
                    _list_of_color_blast[i].DrawOverRing(spriteBatch);
                }
            }
        }

        /// <summary>
        /// Fires the first special gem found, scanning from the top row. With fireAll false it
        /// stops after one; with true it fires every special gem on the board. canGoFurther is
        /// cleared before each blast.
        /// </summary>
        void FinalTryAnimation(bool fireAll = false)
        {

            // Scans from row 0 and left to right, so with fireAll false the first special gem in
            // that order fires. Example: a bomb at (2,0) and a horizontal blast at (1,5) means
            // (1,5) fires.
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    if (_matrix[i, j] == "Move_Horizontal_Blast")
                    {
                        canGoFurther = false;
                        HorizontalGemRowBlast(i, j, false, true, true, 8);
                        if (fireAll == false)
                        { return; }
                    }
                    else if (_matrix[i, j] == "Move_Vertical_Blast")
                    {
                        canGoFurther = false;
                        VerticalGemColumnBlast(i, j, false, true, true, 8);
                        if (fireAll == false)
                        { return; }
                    }
                    else if (_matrix[i, j] == "Move_Bomb_Blast")
                    {
                        canGoFurther = false;
                        BombGemDeletion(i, j, false);
                        if (fireAll == false)
                        { return; }
                    }
                }

            }
        }

        #endregion

        #region utility Methods

        private void GetRowCols(out int row, out int col)
        {
            // Converts the touch point to a cell by subtracting the grid offsets and dividing by
            // cell size. Example: Y 250, upperGap 130, imageHeight 60 gives 120/60 = row 2. The
            // int cast truncates toward zero, so a point up to one cell above or left of the grid
            // maps to 0, and points past the grid give indices outside range. Callers must
            // bound-check.
            row = (int)((gesture.Position.Y - upperGap) / imageHeight);
            col = (int)((gesture.Position.X - leftGap) / imageWidth);
        }

        private void ReArrangeMatrix(GameTime gametime)
        {
            // Only forwards to MatrixUpdate.
            MatrixUpdate(gametime);
        }

        public void DrawBorder(int i, int j)
        {
            // For a "None" cell, draws a 5-pixel strip inside that cell along each side shared
            // with a non-None neighbor. textShadows[1] gives vertical strips and textShadows[0]
            // horizontal ones.
            int borderWidth = 5;

            if (borderMatrix[i, j] == "None")
            {
                if (j + 1 < cols && borderMatrix[i, j + 1] != "None")
                {
                    spriteBatch.Draw(textShadows[1], new Rectangle(leftGap + (j + 1) * imageWidth - borderWidth, upperGap + i * imageHeight, borderWidth, imageHeight), _border_Color);
                }

                if (j - 1 >= 0 && borderMatrix[i, j - 1] != "None")
                {
                    spriteBatch.Draw(textShadows[1], new Rectangle(leftGap + j * imageWidth, upperGap + i * imageHeight, borderWidth, imageHeight), _border_Color);
                }

                if (i + 1 < rows && borderMatrix[i + 1, j] != "None")
                {
                    spriteBatch.Draw(textShadows[0], new Rectangle(leftGap + j * imageWidth, upperGap + (i + 1) * imageHeight - borderWidth, imageWidth, borderWidth), _border_Color);
                }

                if (i - 1 >= 0 && borderMatrix[i - 1, j] != "None")
                {
                    spriteBatch.Draw(textShadows[0], new Rectangle(leftGap + j * imageWidth, upperGap + i * imageHeight, imageWidth, borderWidth), _border_Color);
                }
            }

            // Non-None cells on the grid edge get a strip just outside the grid. Because this is
            // if/else, a one-column grid gets only the right strip, and a one-row grid only the
            // bottom strip.
            if (borderMatrix[i, j] != "None" && j == (cols - 1))
            {
                spriteBatch.Draw(textShadows[1], new Rectangle(leftGap + (j + 1) * imageWidth, upperGap + (i) * imageHeight, borderWidth, imageHeight), _border_Color);
            }
            else if (borderMatrix[i, j] != "None" && j == 0)
            {
                spriteBatch.Draw(textShadows[1], new Rectangle(leftGap + j * imageWidth - borderWidth, upperGap + (i) * imageHeight, borderWidth, imageHeight), _border_Color);
            }


            if (borderMatrix[i, j] != "None" && i == (rows - 1))
            {
                spriteBatch.Draw(textShadows[0], new Rectangle(leftGap + j * imageWidth, upperGap + (i + 1) * imageHeight, imageWidth, borderWidth), _border_Color);
            }
            else if (borderMatrix[i, j] != "None" && i == 0)
            {
                spriteBatch.Draw(textShadows[0], new Rectangle(leftGap + j * imageWidth, upperGap + (i) * imageHeight - borderWidth, imageWidth, borderWidth), _border_Color);
            }
        }

        public void DrawCorner(int i, int j)
        {
            // The edge chain is if/else, so a cell in the first or last column is never also
            // handled as a row-edge cell. From their placements, textCorner[4] is the top-left
            // piece, 5 top-right, 6 bottom-right and 7 bottom-left.
            int borderWidth = 5;

            if (borderMatrix[i, j] != "None" && j == (cols - 1))          //Corner on the last column...
            {
                if ((i - 1) >= 0 && borderMatrix[i - 1, j] == "None")
                {
                    spriteBatch.Draw(textCorner[5], new Vector2(leftGap + (j + 1) * imageWidth - 10, upperGap + (i) * imageHeight - borderWidth), _border_Color);
                }

                if ((i + 1) < rows && borderMatrix[i + 1, j] == "None")
                {
                    spriteBatch.Draw(textCorner[6], new Vector2(leftGap + (j + 1) * imageWidth - 10, upperGap + (i + 1) * imageHeight - 10), _border_Color);
                }
            }
            else if (borderMatrix[i, j] != "None" && j == 0)                                    //Corner on the first column
            {
                if ((i - 1) >= 0 && borderMatrix[i - 1, j] == "None")
                {
                    spriteBatch.Draw(textCorner[4], new Vector2(leftGap + j * imageWidth - borderWidth, upperGap + (i) * imageHeight - borderWidth), _border_Color);
                }

                if ((i + 1) < rows && borderMatrix[i + 1, j] == "None")
                {
                    spriteBatch.Draw(textCorner[7], new Vector2(leftGap + j * imageWidth - borderWidth, upperGap + (i + 1) * imageHeight - 10), _border_Color);
                }
            }

            else if (borderMatrix[i, j] != "None" && i == (rows - 1))                                     //Corner on the last row
            {
                if ((j - 1) >= 0 && borderMatrix[i, j - 1] == "None")
                {
                    spriteBatch.Draw(textCorner[7], new Vector2(leftGap + j * imageWidth - borderWidth, upperGap + (i + 1) * imageHeight - 10), _border_Color);
                }

                if ((j + 1) < cols && borderMatrix[i, j + 1] == "None")
                {
                    spriteBatch.Draw(textCorner[6], new Vector2(leftGap + (j + 1) * imageWidth - 10, upperGap + (i + 1) * imageHeight - 10), _border_Color);
                }
            }


            else if (borderMatrix[i, j] != "None" && i == 0)                   //Corners on the first row
            {

                if ((j - 1) >= 0 && borderMatrix[i, j - 1] == "None")
                {
                    spriteBatch.Draw(textCorner[4], new Vector2(leftGap + j * imageWidth - borderWidth, upperGap + (i) * imageHeight - borderWidth), _border_Color);
                }

                if ((j + 1) < cols && borderMatrix[i, j + 1] == "None")
                {
                    spriteBatch.Draw(textCorner[5], new Vector2(leftGap + (j + 1) * imageWidth - 10, upperGap + (i) * imageHeight - borderWidth), _border_Color);
                }
            }



            #region CornerDrawForSureConcave

            // These checks run for every non-None cell whether or not it is on an edge. They add a
            // corner wherever two adjacent neighbors, one vertical and one horizontal, are "None".
            if (i > 0 && j > 0 && borderMatrix[i, j] != "None" && borderMatrix[i - 1, j] == "None" && borderMatrix[i, j - 1] == "None")
            {
                spriteBatch.Draw(textCorner[4], new Vector2(leftGap + j * imageWidth - borderWidth, upperGap + (i) * imageHeight - borderWidth), _border_Color);

            }

            if (i > 0 && j < (cols - 1) && borderMatrix[i, j] != "None" && borderMatrix[i - 1, j] == "None" && borderMatrix[i, j + 1] == "None")
            {
                spriteBatch.Draw(textCorner[5], new Vector2(leftGap + (j + 1) * imageWidth - 10, upperGap + (i) * imageHeight - borderWidth), _border_Color);
            }


            if ((i + 1) < rows && j > 0 && borderMatrix[i, j] != "None" && borderMatrix[i, j - 1] == "None" && borderMatrix[i + 1, j] == "None")
            {
                spriteBatch.Draw(textCorner[7], new Vector2(leftGap + j * imageWidth - borderWidth, upperGap + (i + 1) * imageHeight - 10), _border_Color);
            }

            if ((i + 1) < rows && j < (cols - 1) && borderMatrix[i, j] != "None" && borderMatrix[i, j + 1] == "None" && borderMatrix[i + 1, j] == "None")
            {
                spriteBatch.Draw(textCorner[6], new Vector2(leftGap + (j + 1) * imageWidth - 10, upperGap + (i + 1) * imageHeight - 10), _border_Color);
            }

            #endregion
        }

        private bool IsCubeAt(int i, int j)
        {
            // Substring match: any cell string containing "Move_Block" counts, whereas
            // CheckSimpleBlock accepts only the six exact names "Move_Block1" to "Move_Block6".
            if (_matrix[i, j].Contains("Move_Block"))
            {
                return true;
            }
            return false;
        }

        public bool CheckSimpleBlock(int i, int j)
        {
            if (_matrix[i, j] == "Move_Block1" ||
                _matrix[i, j] == "Move_Block2" ||
                _matrix[i, j] == "Move_Block3" ||
                _matrix[i, j] == "Move_Block4" ||
                _matrix[i, j] == "Move_Block5" ||
                _matrix[i, j] == "Move_Block6")
            {
                return true;
            }
            return false;
        }


        #endregion

    }

}
