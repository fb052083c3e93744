/*
 * Draws the board's pieces, background patches and border corners for GamePlay, and carries out
 * rockets, bombs and colour blasts plus the refill step that lets pieces fall into gaps. Each cell
 * is a string in _matrix: "Blank" is an emptied cell, "None" is a cell outside the playable shape,
 * and a name starting with 'F' stops pieces above it from falling while one starting with 'M' may
 * fall. Blasts either queue cells in _listOfMatchedBlock or delete them at once through
 * Block.DeleteBlockFromList. Bomb blasts raise canSetMoveindexMatrix only when line_Bullets is
 * empty, and SetMoveIndexMatrix then turns the remaining gaps into NewBlock entries or rearranges
 * the board. Rocket, BombBlast and colour-blast calls also pop a bubble on their origin cell,
 * queueing a Collect when ResourcesToCollect accepts it.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using TweenEngine;
using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Media;
using MonoGame.Extended.BitmapFonts;
using Toy_Blast.Code_Files;
using Shared;
using TweenAccesors;
using Android.Gms.Ads;

namespace Toy_Blast
{
    sealed partial class GamePlay : GameScreen
    {

        /// <summary>
        /// Raised by GemsTypeDraw whenever it draws a timer bomb that has five or fewer moves left.
        /// </summary>
        Boolean isBomb_available = false;

        //Method to call Draw of Gems on the matrix
        private void GemsTypeDraw(int i, int j)
        {
            // The sprite name is the _block_type_matrix prefix joined to the mapped image name; if
            // no such sprite exists, the last else branch falls back to the unprefixed mapped
            // name. The mapped scale is multiplied by scale_for_orientation.
            string imageName = _block_type_matrix[i, j] + _image_mapping_data[_matrix[i, j]].image_name;
            int textureIndex = _image_mapping_data[_matrix[i, j]].texture_index;
            float imageScale = _image_mapping_data[_matrix[i, j]].scale * scale_for_orientation;

			// Toys are drawn by their own objects: Z of the lookup vector picks the entry in
			// _listof_toys, and X and Y are pixel offsets added to the cell's top-left corner. The
			// early return also skips the Color_Blast overlay at the end.
			if (_is_toy_matrix[i, j])
            {
                _listof_toys[(int)toy_string_to_list_index[_matrix[i, j]].Z].Draw(spriteBatch, leftGap + j * imageWidth + toy_string_to_list_index[_matrix[i, j]].X, upperGap + i * imageHeight + toy_string_to_list_index[_matrix[i, j]].Y);
                return;
            }
            else if (_bombMovesMatrix[i, j] != -1)
            {
                // Any value other than -1 in _bombMovesMatrix marks a timer bomb holding that many
                // moves. Its sprite is the "Timer_" variant from texture 13 at a fixed 0.52 scale,
                // so the mapped texture index and scale are ignored.
                imageName = "Timer_" + _image_mapping_data[_matrix[i, j]].image_name;
                textureIndex = 13;
                spriteBatch.Draw(LevelPage.Instance._textures[textureIndex], Vector2(leftGap + j * imageWidth + imageWidth / 2, upperGap + i * imageHeight + imageHeight / 2), _sprites[imageName]._source, Color.White, _sprites[imageName].angle, _sprites[imageName].center, 0.52f * scale_for_orientation, SpriteEffects.None, 0);
                string movesText=(_bombMovesMatrix[i, j]).ToString();
                // The last character of the piece name is read as a 1-based digit to pick the text
                // colour, so a name ending in '3' uses _timer_bomb_moves_color_actual[2]. The name
                // must end in a digit from 1 up to the length of that array.
                int colorNumber = Convert.ToInt32(_matrix[i, j][_matrix[i, j].Length-1].ToString());
                // At five moves or fewer, the text scale is also multiplied by scal_bomb_effect.
                // Centring uses x = cell left + (imageWidth − textWidth × scale) / 2: with
                // imageWidth 80, scale 0.45 and width 40 the offset is (80 − 18) / 2 = 31 px. The
                // extra 12 × scale_for_orientation moves the number below the cell centre.
                if (_bombMovesMatrix[i, j] <= 5) {
                    isBomb_available = true;
                    spriteBatch.DrawString(Bitmap_Font, movesText, Vector2(leftGap + j * imageWidth + (imageWidth - 0.45f * scale_for_orientation * scal_bomb_effect * Bitmap_Font.MeasureString(movesText).Width) / 2, 
                    upperGap + i * imageHeight + (imageHeight - 0.45f * scale_for_orientation * scal_bomb_effect * Bitmap_Font.MeasureString(movesText).Height) / 2 + 12 * scale_for_orientation),_timer_bomb_moves_color_actual[colorNumber-1], 0, new Vector2(0, 0), 0.45f * scale_for_orientation* scal_bomb_effect, SpriteEffects.None, 0);
                } else {
                    spriteBatch.DrawString(Bitmap_Font, movesText, Vector2(leftGap + j * imageWidth + (imageWidth - 0.45f * scale_for_orientation * Bitmap_Font.MeasureString(movesText).Width) / 2, 
                    upperGap + i * imageHeight + (imageHeight - 0.45f * scale_for_orientation * Bitmap_Font.MeasureString(movesText).Height) / 2 + 12 * scale_for_orientation), _timer_bomb_moves_color_actual[colorNumber-1], 0, new Vector2(0, 0), 0.45f * scale_for_orientation, SpriteEffects.None, 0);
                }
            }
            else if (_matrix[i, j].Contains("Crystal"))
            {
                imageName = _image_mapping_data[_matrix[i, j]].image_name;
                textureIndex = _image_mapping_data[_matrix[i, j]].texture_index;
                spriteBatch.Draw(LevelPage.Instance._textures[textureIndex], Vector2(leftGap + j * imageWidth + imageWidth / 2, upperGap + i * imageHeight + imageHeight / 2), _sprites[imageName]._source, Color.White, _sprites[imageName].angle, _sprites[imageName].center, imageScale, SpriteEffects.None, 0);
                // An empty string means the crystal has no running animation. Otherwise the
                // animation frame is drawn over the base sprite with its alpha taken from the
                // shared _tweenObject.Location.X, so every animating crystal fades in step, and
                // the star is drawn 5 px below the centre.
                if (_crystal_animation[i, j] != "") {
                    imageName = _image_mapping_data[_crystal_animation[i, j]].image_name;
                    textureIndex = _image_mapping_data[_crystal_animation[i, j]].texture_index;
                    spriteBatch.Draw(LevelPage.Instance._textures[textureIndex], Vector2(leftGap + j * imageWidth + imageWidth / 2, upperGap + i * imageHeight + imageHeight / 2), _sprites[imageName]._source, Color.White * _tweenObject.Location.X, _sprites[imageName].angle, _sprites[imageName].center, imageScale, SpriteEffects.None, 0);
                    spriteBatch.Draw(_crystal_star._image, Vector2(leftGap + j * imageWidth + imageWidth / 2, upperGap + i * imageHeight + imageHeight / 2 + 5), null, _crystal_star.getColor(), MathHelper.ToRadians(_crystal_star.getRotation()), new Vector2(_crystal_star._image.Width / 2, _crystal_star._image.Height / 2), _crystal_star.getScale(), SpriteEffects.None, 0);
                }
            }
			else if(_matrix[i, j] == "Move_Crab") {
				// Move_Crab and Move_Ginger cells are drawn by animated objects instead of
				// sprites; the ginger is anchored at the cell's bottom edge, 3 px right of centre.
				_butter_fly.Draw(spriteBatch, 0.0f, Vector2(leftGap + j * imageWidth + imageWidth / 2, upperGap + i * imageHeight + imageHeight / 2), 0.84f);
			}
            else if (_matrix[i, j] == "Move_Ginger") {
                caterpiller.Draw(spriteBatch, screenManager, Vector2(leftGap + j * imageWidth + imageWidth / 2 + 3, upperGap + i * imageHeight + imageHeight));
            }
            else if(_sprites.ContainsKey(imageName))
			{
                // Normal case: the prefixed sprite exists and is drawn centred in the cell with
                // the mapped texture and scale.
                spriteBatch.Draw(LevelPage.Instance._textures[textureIndex], Vector2(leftGap + j * imageWidth + imageWidth / 2, upperGap + i * imageHeight + imageHeight / 2), _sprites[imageName]._source, Color.White, _sprites[imageName].angle, _sprites[imageName].center, imageScale, SpriteEffects.None, 0);
               
			}
			else
			{
				// Fallback when the prefixed name has no sprite: the plain mapped image name is
				// used with the same texture and scale.
				spriteBatch.Draw(LevelPage.Instance._textures[textureIndex], Vector2(leftGap + j * imageWidth + imageWidth / 2, upperGap + i * imageHeight + imageHeight / 2), _sprites[_image_mapping_data[_matrix[i, j]].image_name]._source, Color.White, _sprites[_image_mapping_data[_matrix[i, j]].image_name].angle, _sprites[_image_mapping_data[_matrix[i, j]].image_name].center, imageScale, SpriteEffects.None, 0);
			}
            
            
            
            // The colour-blast effect is layered over whichever base sprite was drawn above; toy
            // cells never reach this point.
            if (_matrix[i, j].Contains("Color_Blast")) 
			{
                _color_effect.Draw(spriteBatch, 0.0f, Vector2(leftGap + j * imageWidth + imageWidth / 2, upperGap + i * imageHeight + imageHeight / 2), 0.8f * scale_for_orientation);
				
            }
        }

		/// <summary>
		/// Draws a piece chosen by name at an explicit centre position instead of at a grid cell. A
		/// bomb_count of -1 means the piece has no timer.
		/// </summary>
		private void GemsTypeDrawForNoMoreMatch(string pieceName, int row, int col, Vector2 _position, int bomb_count)
		{
			string imageName = _image_mapping_data[pieceName].image_name;
			int textureIndex = _image_mapping_data[pieceName].texture_index;
			float imageScale = _image_mapping_data[pieceName].scale * scale_for_orientation;
			if (bomb_count != -1) {
				imageName = "Timer_" + _image_mapping_data[pieceName].image_name;
				textureIndex = 13;
				spriteBatch.Draw(LevelPage.Instance._textures[textureIndex], _position, _sprites[imageName]._source, Color.White, _sprites[imageName].angle, _sprites[imageName].center, 0.52f * scale_for_orientation, SpriteEffects.None, 0);
				string movesText = (bomb_count).ToString();
				int colorNumber = Convert.ToInt32(pieceName[pieceName.Length - 1].ToString());
				// Same centring as in GemsTypeDraw, but _position is already the cell centre, so
				// imageWidth/2 and imageHeight/2 are subtracted. The text also sits 2 px further
				// left and uses 10 rather than 12 × scale_for_orientation downward.
				spriteBatch.DrawString(Bitmap_Font, movesText, _position +Vector2((imageWidth - 0.45f * scale_for_orientation * Bitmap_Font.MeasureString(movesText).Width) / 2-2-(imageWidth/2), (imageHeight - 0.45f * scale_for_orientation * Bitmap_Font.MeasureString(movesText).Height) / 2 + 10 * scale_for_orientation- (imageHeight/2)), _timer_bomb_moves_color_actual[colorNumber - 1], 0, new Vector2(0, 0), 0.45f * scale_for_orientation, SpriteEffects.None, 0);

			}
			else if (pieceName.Contains("Crystal"))
			{
				imageName = _image_mapping_data[pieceName].image_name;
				textureIndex = _image_mapping_data[pieceName].texture_index;
				spriteBatch.Draw(LevelPage.Instance._textures[textureIndex], _position, _sprites[imageName]._source, Color.White, _sprites[imageName].angle, _sprites[imageName].center, imageScale, SpriteEffects.None, 0);
				
			}
			else
			{
				
					spriteBatch.Draw(LevelPage.Instance._textures[textureIndex], _position, _sprites[imageName]._source, Color.White, _sprites[imageName].angle, _sprites[imageName].center, imageScale, SpriteEffects.None, 0);


			}
		}



		//Method To Draw the respective gems on the matrix
		private void DrawGems(int i, int j)
        {
            // Only "Blank" cells are skipped; every other value, "None" included, is passed to
            // GemsTypeDraw.
            if (_matrix[i, j] != "Blank")
                GemsTypeDraw(i, j);
        }

        /// <summary>
        /// Plans the refill after pieces are removed. It settles pieces on copies of the board, and
        /// only touches _matrix to blank a piece it lifts into a falling NewBlock. It then queues
        /// new pieces for the gaps left over, or finishes at once with ReArrangeMatrix when nothing
        /// needs to move.
        /// </summary>
        private void SetMoveIndexMatrix(GameTime gametime)
        {
            int i;
            
            for (int m = rows - 1; m >= 0; m--)
            {
                for (int n = 0; n < cols; n++)
                {
                    // In temp_move_index_matrix, -2 means no move assigned yet, 0 means a gap
                    // blocked by a fixed piece, and values above 10 hold a pending fall distance.
                    temp_calculation_matrix[m, n] = _matrix[m, n];
                    temp_move_index_matrix[m, n] = -2;
               
                }
            }
            // Each pass closes at most one gap per column, so repeating the pass rows times lets a
            // column with several separate gaps settle fully.
            for (i = 0; i < rows; i++)
            {
                Boolean gapHandled = false;
                
                //removing space
                for (int j = 0; j < cols; j++)
                {
                    gapHandled = false;
                    // Scans the column from the bottom for the lowest Blank cell still marked -2;
                    // only that gap is handled in this pass.
                    for (int k = rows - 1; k >= 0; k--)
                    {
                        if (temp_calculation_matrix[k, j] == "Blank" && temp_move_index_matrix[k, j] == -2)
                        {
                            
                            countGap = 1;

                            // Walks upward counting Blank and "None" cells until it meets a piece.
                            // Example: Blank at row 5, rows 4 and 3 Blank, and a piece at row 2
                            // give countGap 3, so the piece is marked 13. If the top of the column
                            // is reached without a piece, nothing is recorded.
                            for (int x = k - 1; x >= 0; x--)
                            {
                                if (temp_calculation_matrix[x, j] == "Blank" || temp_calculation_matrix[x, j] == "None")
                                {
                                    countGap++;
                                }
                                else
                                {
                                    // A piece starting with 'F' cannot fall, so the gap is marked
                                    // 0 and is not picked up again in later passes.
                                    if (temp_calculation_matrix[x, j][0] == 'F')
                                    {
                                        temp_move_index_matrix[k, j] = 0;
                                        break;
                                    }
                                    // InNewElements returns true when a new block already
                                    // targets this cell. When none does, the piece is registered
                                    // as a falling block and blanked in _matrix so it is not drawn
                                    // twice.
                                    if (!InNewElements(x, j))
                                    {
                                        _list_of_new_created_blocks.Add(new NewBlock(x, j, countGap,true));
                                        _matrix[x, j] = "Blank";
                                    }
                                    // The distance is stored as countGap + 10 and read back below
                                    // with % 10, which returns the gap while it is below 10.
                                    temp_move_index_matrix[x, j] = countGap + 10;
                                    break;
                                }

                            }
                            gapHandled = true;
                            break;

                        }

                        if (gapHandled)
                            break;
                    }
                }
                

                //Moving other blocks 

                for (int j = rows - 1; j >= 0; j--)
                {
                    
                    for (int k = 0; k < cols; k++)
                    {
                        
                        // Rows are visited bottom-up, so lower pieces drop first. Only names
                        // starting with 'M' move, and only if their target cell in the copy is
                        // still Blank: index 13 at row 2 moves the piece to row 5. The vacated
                        // cell is reset to -2 so the next pass treats it as a new gap.
                        if (temp_move_index_matrix[j, k] != 0 && temp_move_index_matrix[j, k] != -2)
                        {
                            if (temp_calculation_matrix[j, k][0] == 'M' && temp_calculation_matrix[j + temp_move_index_matrix[j, k] % 10, k] == "Blank")
                            {
                                temp_calculation_matrix[j + temp_move_index_matrix[j, k] % 10, k] = temp_calculation_matrix[j, k];
                                temp_calculation_matrix[j, k] = "Blank";
                                temp_move_index_matrix[j, k] = -2;
                              
                              
                            }
                        }

                    }

                }

            }

            

            // Every cell still Blank after settling needs a new piece from above. None is queued
            // if a fixed piece sits above it in _matrix or if a NewBlock already targets it. These
            // use gap 1 and false, unlike the true entries for existing pieces lifted earlier.
            for (int j = rows - 1; j >= 0; j--)
            {
                for (int k = 0; k < cols; k++)
                {
                    
                    if (temp_calculation_matrix[j, k] == "Blank")
                    {
                        countGap = 1;
                        if (!isFixedAvailable_In_Col(j, k) && !InNewElements(j, k))
                        {
                            _list_of_new_created_blocks.Add(new NewBlock(j, k, countGap, false));
                        }
                    }
                }
            }
                // When nothing has to fall or spawn, the static NewBlock._gap counters are zeroed,
                // the board is rearranged directly, and isUpdateTween is cleared.
                if (_list_of_new_created_blocks.Count == 0)
                {
                    //Reset static member variable
                    for (int m = 0; m < NewBlock._gap.Length; m++)
                    {
                        NewBlock._gap[m] = 0;
                    }
                    ReArrangeMatrix(gametime);
                    isUpdateTween = false;
                    
                }
            }
        

        //To check whether a new block already exists at the particular position

        private Boolean InNewElements(int row, int col)
        {
            // Linear search over queued new blocks, comparing only their final row and column.
            for (int i = 0; i < _list_of_new_created_blocks.Count; i++)
            {
                if (row == _list_of_new_created_blocks[i].final_row && col == _list_of_new_created_blocks[i].final_col)
                {
                    return true;
                }
            }
            return false;
        }

        //to check whether we can create a new block in the particular column 

        private Boolean isFixedAvailable_In_Col(int _row, int _col)
        {
            // Checks the live _matrix, not the working copy, across every row above _row; an 'F'
            // piece anywhere above blocks spawning, not only the nearest piece.
            for (int i = _row - 1; i >= 0; i--)
            {
                if (_matrix[i, _col][0] == 'F')
                    return true;
            
            }
            return false;
        }


        /// <summary>
        /// Starts a tween that moves _tweenObject to pos; type selects the motion and how delay is
        /// scaled. Types 0 and 4 pulse the scale and wait delay × 0.05 or delay × 0.1. Type 2 uses
        /// delay unchanged, type 3 is an undelayed 0.1-long move, and any other value, 1 included,
        /// first snaps the scale to 0.2.
        /// </summary>
        public void UpdateTween(TweenTexture2D _tweenObject,Vector2 pos,Vector2 current, float delay,int type=0)
        {
            //tween move with col on rainbow
            if (type==0) {
                // The inner parallel group runs the scale sequence (grow by 0.5 over 0.5, then
                // back to _final_scale over 0.5) next to the 1.0-long move, so both finish
                // together. The grow target is taken from the scale at call time. Example: delay 4
                // starts the timeline after 0.2.
                Timeline timeline = Timeline.createParallel()
                .beginParallel()
                .beginSequence()
                .push(Tween.to(_tweenObject, Anim.SCALE, 0.5f)
                .target(_tweenObject.getScaleX() + 0.5f, _tweenObject.getScaleY() + 0.5f)
                .ease(TweenEquations.easeNone))
                .push(Tween.to(_tweenObject, Anim.SCALE, 0.5f)
                .target(_tweenObject._final_scale, _tweenObject._final_scale)
                .ease(TweenEquations.easeNone))
                .end()
                .push(Tween.to(_tweenObject, Anim.POSITION_XY, 1.0f)
                .target(pos.X, pos.Y)
                .ease(TweenEquations.easeInBack))
                .end();
                timeline.Delay(delay* 0.05f);
                timeline.start(screenManager.tweenManager);
            } 
            // tween move without col on row
            else if (type == 3) {
                // Short, undelayed move with no scale change.
                Tween.to(_tweenObject, Anim.POSITION_XY, 0.1f)
                .target(pos.X, pos.Y)
                .ease(TweenEquations.easeInBack).start(screenManager.tweenManager);
            }
            // tween move all
            else if (type == 2) {
                // Same move length as the startup tween, without the scale snap.
                Tween.to(_tweenObject, Anim.POSITION_XY, 0.5f)
                .target(pos.X, pos.Y)
                .ease(TweenEquations.easeInBack).Delay(delay).start(screenManager.tweenManager);
            }
            else if (type == 4) {
                // Slower version of type 0: the scale pulse lasts 0.75 + 0.75 while the object
                // turns 4 × 180 = 720 degrees (two full turns) and moves over 1.5. Example: delay
                // 3 starts after 0.3.
                Timeline timeline = Timeline.createParallel()
                .beginParallel()
                .beginSequence()
                .push(Tween.to(_tweenObject, Anim.SCALE, 0.75f)
                .target(_tweenObject.getScaleX() + 0.5f, _tweenObject.getScaleY() + 0.5f)
                .ease(TweenEquations.easeNone))
                .push(Tween.to(_tweenObject, Anim.SCALE, 0.75f)
                .target(_tweenObject._final_scale, _tweenObject._final_scale)
                .ease(TweenEquations.easeNone))
                .end()
                .push(Tween.to(_tweenObject, Anim.ANGLE, 1.5f)
                .target(MathHelper.ToRadians(4 * 180))
                .ease(TweenEquations.easeNone))
                .push(Tween.to(_tweenObject, Anim.POSITION_XY, 1.5f)
                .target(pos.X, pos.Y)
                .ease(TweenEquations.easeInBack))
                .end();

                timeline.Delay(delay * 0.1f);
                timeline.start(screenManager.tweenManager);
            }
            // startup tween
            else {
                // Tween.set applies the 0.2 scale at once, without a duration, once started.
                Tween.@set(_tweenObject, Anim.SCALE).target(0.2f, 0.2f).start(screenManager.tweenManager);
                Tween.to(_tweenObject, Anim.POSITION_XY, 0.5f)
                .target(pos.X, pos.Y)
                .ease(TweenEquations.easeInBack).Delay(delay).start(screenManager.tweenManager);
            }
        }

        /// <summary>
        /// Repaints the background over areas the board does not fill: the strip above it, each
        /// "None" cell, and the strip to its left. Each source rectangle is the destination shifted
        /// by gameBackgroundSource, so the patches line up with the full image. With leftGap 20 and
        /// imageWidth 80, cell column 2 is drawn at x 180 from source x gameBackgroundSource.X +
        /// 180.
        /// </summary>
        private void DrawImage()
        {
            spriteBatch.Draw(gameBackground, Rectangle(0, 0, Device_Width, upperGap), Rectangle(gameBackgroundSource.X, gameBackgroundSource.Y, Device_Width, upperGap), Color.White);
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    if (_matrix[i, j] == "None")
                    {
                        
                        spriteBatch.Draw(gameBackground, Rectangle(leftGap + j * imageWidth, upperGap + i * imageHeight, imageWidth, imageHeight), Rectangle(gameBackgroundSource.X + leftGap + j * imageWidth, gameBackgroundSource.Y + upperGap + i * imageHeight, imageWidth, imageHeight), Color.White);
                    }
                }
            }
            spriteBatch.Draw(gameBackground, Rectangle(0, upperGap, leftGap, imageHeight * rows), Rectangle(gameBackgroundSource.X, gameBackgroundSource.Y+ upperGap, leftGap, imageHeight * rows), Color.White);
        }

        private void DrawSides()
        {
            // Three full grid passes put every corner call before any border call, and every
            // border call before any above-border call, so later layers are drawn after earlier
            // ones across the whole board.
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    DrawCorner(i, j);
                }
            }
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    DrawBorder(i, j);
                }
            }
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    DrawAboveBorder(i, j);
                }
            }
        }

        private void DrawAboveBorder(int i, int j)
        {
            // Textures 8, 9, 10 and 11 are placed inside the cell at its top-left, top-right,
            // bottom-right and bottom-left, pulled in by imageGap from the right and bottom edges.
            // The "_Out" textures 0, 1, 2 and 3 sit just outside the same four corners. Example:
            // Right_Down at (2,3) with leftGap 20, upperGap 100 and 80 px cells is drawn at (20 +
            // 320 − 5, 100 + 240 − 5) = (335, 335).
            int imageGap = 5;
            if (borderMatrix_above[i, j] == "Left_Up")
            {
                spriteBatch.Draw(textCorner[8], Vector2(leftGap + j * imageWidth, upperGap + i * imageHeight), _border_Color);

            }
            else if (borderMatrix_above[i, j] == "Left_Down")
            {
                spriteBatch.Draw(textCorner[11], Vector2(leftGap + j * imageWidth, upperGap + (i + 1) * imageHeight - imageGap), _border_Color);

            }
            else if (borderMatrix_above[i, j] == "Right_Up")
            {
                spriteBatch.Draw(textCorner[9], Vector2(leftGap + (j + 1) * imageWidth - imageGap, upperGap + i * imageHeight), _border_Color);

            }
            else if (borderMatrix_above[i, j] == "Right_Down")
            {
                spriteBatch.Draw(textCorner[10], Vector2(leftGap + (j + 1) * imageWidth - imageGap, upperGap + (i + 1) * imageHeight - imageGap), _border_Color);

            }
            else if (borderMatrix_above[i, j] == "Left_Up_Out")
            {
                spriteBatch.Draw(textCorner[0], Vector2(leftGap + j * imageWidth - imageGap, upperGap + i * imageHeight - imageGap), _border_Color);

            }
            else if (borderMatrix_above[i, j] == "Left_Down_Out")
            {
                spriteBatch.Draw(textCorner[3], Vector2(leftGap + j * imageWidth - imageGap, upperGap + (i + 1) * imageHeight), _border_Color);

            }
            else if (borderMatrix_above[i, j] == "Right_Up_Out")
            {
                spriteBatch.Draw(textCorner[1], Vector2(leftGap + (j + 1) * imageWidth, upperGap + i * imageHeight - imageGap), _border_Color);

            }
            else if (borderMatrix_above[i, j] == "Right_Down_Out")
            {
                spriteBatch.Draw(textCorner[2], Vector2(leftGap + (j + 1) * imageWidth, upperGap + (i + 1) * imageHeight), _border_Color);

            }
            else if (borderMatrix_above[i, j] == "Left_Corner")
            {
                // Combined values draw two or four of the single-corner pieces at the same spots;
                // any unmatched string, "None" included, draws nothing.
                spriteBatch.Draw(textCorner[8], Vector2(leftGap + j * imageWidth, upperGap + i * imageHeight), _border_Color);
                spriteBatch.Draw(textCorner[11], Vector2(leftGap + j * imageWidth, upperGap + (i + 1) * imageHeight - imageGap), _border_Color);

            }
            else if (borderMatrix_above[i, j] == "Right_Corner")
            {
                spriteBatch.Draw(textCorner[9], Vector2(leftGap + (j + 1) * imageWidth - imageGap, upperGap + i * imageHeight), _border_Color);
                spriteBatch.Draw(textCorner[10], Vector2(leftGap + (j + 1) * imageWidth - imageGap, upperGap + (i + 1) * imageHeight - imageGap), _border_Color);

            }
            else if (borderMatrix_above[i, j] == "Up_Corner")
            {
                spriteBatch.Draw(textCorner[8], Vector2(leftGap + j * imageWidth, upperGap + i * imageHeight), _border_Color);
                spriteBatch.Draw(textCorner[9], Vector2(leftGap + (j + 1) * imageWidth - imageGap, upperGap + i * imageHeight), _border_Color);

            }
            else if (borderMatrix_above[i, j] == "Up_Corner_Out")
            {
                spriteBatch.Draw(textCorner[0], Vector2(leftGap + j * imageWidth - imageGap, upperGap + i * imageHeight - imageGap), _border_Color);
                spriteBatch.Draw(textCorner[1], Vector2(leftGap + (j + 1) * imageWidth, upperGap + i * imageHeight - imageGap), _border_Color);

            }
            else if (borderMatrix_above[i, j] == "Down_Corner_Out")
            {
                spriteBatch.Draw(textCorner[3], Vector2(leftGap + j * imageWidth - imageGap, upperGap + (i + 1) * imageHeight), _border_Color);
                spriteBatch.Draw(textCorner[2], Vector2(leftGap + (j + 1) * imageWidth, upperGap + (i + 1) * imageHeight), _border_Color);

            }
            else if (borderMatrix_above[i, j] == "Down_Corner")
            {
                spriteBatch.Draw(textCorner[11], Vector2(leftGap + j * imageWidth, upperGap + (i + 1) * imageHeight - imageGap), _border_Color);
                spriteBatch.Draw(textCorner[10], Vector2(leftGap + (j + 1) * imageWidth - imageGap, upperGap + (i + 1) * imageHeight - imageGap), _border_Color);

            }
            else if (borderMatrix_above[i, j] == "All_Corner")
            {
                spriteBatch.Draw(textCorner[8], Vector2(leftGap + j * imageWidth, upperGap + i * imageHeight), _border_Color);
                spriteBatch.Draw(textCorner[9], Vector2(leftGap + (j + 1) * imageWidth - imageGap, upperGap + i * imageHeight), _border_Color);
                spriteBatch.Draw(textCorner[10], Vector2(leftGap + (j + 1) * imageWidth - imageGap, upperGap + (i + 1) * imageHeight - imageGap), _border_Color);
                spriteBatch.Draw(textCorner[11], Vector2(leftGap + j * imageWidth, upperGap + (i + 1) * imageHeight - imageGap), _border_Color);

            }
        }

        /// <summary>
        /// Copies the board into borderMatrix and resets borderMatrix_above to "None", which
        /// matches no case in DrawAboveBorder, so nothing is drawn above the border until it is
        /// filled.
        /// </summary>
        private void InitializeBorderMatrix()
        {
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    borderMatrix[i, j] = _matrix[i, j];
                    borderMatrix_above[i, j] = "None";
                }
            }
        }



        private void VerticalGemColumnDeletion(int col)
        {
            for (int i = 0; i < rows; i++)
            {

                // Queues every occupied cell in the column, the rocket's own cell included. Cells
                // already matched are skipped, so crossing rockets never queue the same cell
                // twice. The tag ends in bullet_number, so the caller must increment it first.
                if (_matrix[i, col] != "None" && _matrix[i, col] != "Blank" && !InMatchedBlocks(i, col))
                {
                    _listOfMatchedBlock.Add(new Block(i, col, "Vertical_Blast" + bullet_number));
                    
                }
            }
        }

        public void VerticalGemColumnBlast(int row, int col, bool withBomb = false,bool is_show_rocket=true, bool _isCreateFog=true, int _rocket=8, bool can_blank = true, bool is_check_for_collect=true)
        {
            // Incremented before the Rocket and the deletion, so both share the new number: from
            // 7, the rocket gets 8 and the cells are tagged "Vertical_Blast8".
            bullet_number++;
            line_Bullets.Add(new Rocket("V", row, col, bullet_number, is_show_rocket, _isCreateFog,_rocket,can_blank, is_check_for_collect));

            VerticalGemColumnDeletion(col);


            int resource_collected_id = -1;
            // ResourcesToCollect only decides whether a Collect is queued; the bubble animation
            // and the clearing of the flag happen either way.
            if (_Bubble_matrix[row, col]) {
                if (ResourcesToCollect("Bubble", out resource_collected_id))
                    Instance._listOfCollect.Add(new Collect(row, col, resource_collected_id, 13, "Bubble", _image_mapping_data["Bubble"].scale, 0.0f));
                _xml_animations.Add(new Xml_Animation(row, col, "bubble", true, false));
                _Bubble_matrix[row, col] = false;
            }
        }



        public void HorizontalGemRowBlast(int row, int col, bool withBomb = false, bool isShowRocket = true, bool _isCreateFog = true, int _rocket_number = 8, bool can_blank=true, bool is_check_for_collect=true)
        {
           
            // Mirrors VerticalGemColumnBlast for a row: the same increment-first rule ties the "H"
            // rocket to cells tagged "Horizontal_Blast" plus the new number.
            bullet_number++;
            line_Bullets.Add(new Rocket("H", row, col, bullet_number, isShowRocket, _isCreateFog,_rocket_number,can_blank,is_check_for_collect));
            HorizontalGemRowDeletion(row);
		

            int resource_collected_id = -1;
            if (_Bubble_matrix[row, col]) {
                if (ResourcesToCollect("Bubble", out resource_collected_id))
                    Instance._listOfCollect.Add(new Collect(row, col, resource_collected_id, 13, "Bubble", _image_mapping_data["Bubble"].scale, 0.0f));
                _xml_animations.Add(new Xml_Animation(row, col, "bubble", true, false));
                _Bubble_matrix[row, col] = false;
            }

        }

        private void HorizontalGemRowDeletion(int row)
        {
            for (int i = 0; i < cols; i++)
            {

                if (_matrix[row, i] != "None" && _matrix[row, i] != "Blank" && !InMatchedBlocks(row, i))
                {
                    _listOfMatchedBlock.Add(new Block(row, i, "Horizontal_Blast" + bullet_number));
                  
                   
                }


            }
        }

        /// <summary>
        /// A bomb is only queued as a merge-power action when InMergedAction is false for the
        /// cell.
        /// </summary>
        public void BombGemDeletion(int row, int col,bool canCheckForCollect)
        {
            // The action is only queued here, with an empty extra string and -1; the area damage
            // happens later in BombBlast.
            if (!InMergedAction(row, col))
            {
                _list_Of_Merge_Power.Add(new Merge_Power_Action(row, col, "Bomb","", -1 ,canCheckForCollect));
            }

            
        }

        private void BombBlast(int row,int col,bool canCheckforCollect)
        {
            // Plays a randomly chosen TNT sound and starts the cross animation at the bomb cell.
            AudioManager.PlaySound("TNT" + MainPage.ran.Next(0, 3));
            _xml_animations.Add(new Xml_Animation(row, col, "cross", true, false));
            List<Block> blastedBlocks = new List<Block>();
            
            // Covers the 3×3 square around the bomb, clipped to the board, and skips "None",
            // "Blank" and Move_Toy cells; a bomb at (0,0) can reach only 4 cells.
            for (int i = row - 1; i <= row + 1; i++)
            {
                for (int j = col - 1; j <= col + 1; j++)
                {
                    if (i >= 0 && i < rows && j >= 0 && j < cols && _matrix[i, j] != "None" && _matrix[i, j] != "Blank" && !_matrix[i,j].Contains("Move_Toy"))
                    {
                        // The bomb's own cell is blanked directly rather than deleted through a
                        // Block, after an optional Collect for the bomb itself.
                        if (i == row && j == col)
                        {
                            if (canCheckforCollect) {
                                int resource_collected_id = -1;
                                if (Instance.ResourcesToCollect("Move_Bomb_Blast", out resource_collected_id))
                                    Instance._listOfCollect.Add(new Collect(row, col, resource_collected_id, 0.0f, false,false));
                            }
                            _matrix[row, col] = "Blank";
                        }
                            else if (!InMatchedBlocks(i, j))
                                blastedBlocks.Add(new Block(i, j, "Bomb_Blast"));

                        
                    }
                }
            }
            // Every entry carries the "Bomb_Blast" tag, so all are deleted; the i-- after RemoveAt
            // keeps the index on the item that shifted into place.
            for (int i = 0; i < blastedBlocks.Count; i++)
            {
                if (blastedBlocks[i].attaching_object == "Bomb_Blast")
                {
                    blastedBlocks[i].DeleteBlockFromList(blastedBlocks[i].Row, blastedBlocks[i].Col,false);
                    blastedBlocks.RemoveAt(i);
                    i--;
                }
            }
            // The refill is only allowed once no rocket is in flight.
            if (line_Bullets.Count == 0)
                canSetMoveindexMatrix = true;
            int resource_collected_id1 = -1;
            if (_Bubble_matrix[row, col]) {
                if (ResourcesToCollect("Bubble", out resource_collected_id1))
                    Instance._listOfCollect.Add(new Collect(row, col, resource_collected_id1, 13, "Bubble", _image_mapping_data["Bubble"].scale, 0.0f));
                _xml_animations.Add(new Xml_Animation(row, col, "bubble", true, false));
                _Bubble_matrix[row, col] = false;
            }

        }


        /// <summary>
        /// Hits a 5×5 square, clipped to the board: up to 25 cells, or 9 at a corner. Unlike
        /// BombBlast, the centre cell gets no special case and no bubble is popped.
        /// </summary>
        public void BigBombGemDeletion(int row, int col)
        {
            AudioManager.PlayEffect("TNTBig");
            _xml_animations.Add(new Xml_Animation(row, col, "big_bomb", true, false));
            for (int i = row - 2; i <= row + 2; i++)
            {

                for (int j = col - 2; j <= col + 2; j++)
                {
                    if (i >= 0 && i < rows && j >= 0 && j < cols && _matrix[i, j] != "None" && _matrix[i, j] != "Blank" && !_matrix[i,j].Contains("Move_Toy") && !InMatchedBlocks(i, j))
                    {
                        _listOfMatchedBlock.Add(new Block(i, j, ""));
                        
                    }


                }
            }
            // i stays at 0, so the list is emptied from the front. This includes entries that
            // were queued before this call.
            for (int i = 0; i < _listOfMatchedBlock.Count; )
            {
                _listOfMatchedBlock[i].DeleteBlockFromList(_listOfMatchedBlock[i].Row, _listOfMatchedBlock[i].Col,false);
                _listOfMatchedBlock.RemoveAt(i);
            }
            // Same refill rule as BombBlast: it waits while rockets remain in line_Bullets.
            if (line_Bullets.Count == 0)
                canSetMoveindexMatrix = true;
        }

       


       /// <summary>
       /// Records a colour blast that carries a change string, after initialising achievement 26,
       /// then pops any bubble on the source cell.
       /// </summary>
       private void Color_TO_Change_Code(int rowIndex, int colIndex, string change, string color)
        {
            Instance.Initialize_Achievement(26);
            _list_of_color_blast.Add(new Color_Blast(rowIndex, colIndex, color, change));
            int resource_collected_id = -1;
            if (_Bubble_matrix[rowIndex, colIndex]) {
                if (ResourcesToCollect("Bubble", out resource_collected_id))
                    Instance._listOfCollect.Add(new Collect(rowIndex, colIndex, resource_collected_id, 13, "Bubble", _image_mapping_data["Bubble"].scale, 0.0f));
                _xml_animations.Add(new Xml_Animation(rowIndex, colIndex, "bubble", true, false));
                _Bubble_matrix[rowIndex, colIndex] = false;
            }
        }



        public void ColorBlastCode(int rowIndex, int colIndex, string color, bool canTypeChange = false,bool isRingToolUse=false)
        {
            // Same as Color_TO_Change_Code but with an empty change string and no achievement
            // call; is_ring_tool is set through the object initializer.
            _list_of_color_blast.Add(new Color_Blast(rowIndex, colIndex, color, "") { is_ring_tool = isRingToolUse });
            int resource_collected_id = -1;
            if (_Bubble_matrix[rowIndex, colIndex]) {
                if (ResourcesToCollect("Bubble", out resource_collected_id))
                    Instance._listOfCollect.Add(new Collect(rowIndex, colIndex, resource_collected_id, 13, "Bubble", _image_mapping_data["Bubble"].scale, 0.0f));
                _xml_animations.Add(new Xml_Animation(rowIndex, colIndex, "bubble", true, false));
                _Bubble_matrix[rowIndex, colIndex] = false;
            }
        }

        
    }
}
