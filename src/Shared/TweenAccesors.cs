/*
 * Adapters that let the tween engine read and write game values. The engine asks getValues for the
 * current numbers of a tween type, then writes the eased numbers back through setValues on each
 * step. TweenObject moves a point. TweenTexture2D moves an image's position, scale or rotation,
 * which its getters expose for drawing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TweenEngine;

namespace TweenAccesors
{
    /// <summary>
    /// A point for the screens' slide and fade tweens: type 0 = X, 1 = Y, 2 = X and Y.
    /// </summary>
    public class TweenObject : TweenAccessor
    {
        public Vector2 Location;
        /// <summary>
        /// The easing used by ScreenManager's tween helpers; linear unless set.
        /// </summary>
        public TweenEquation Equation = TweenEquations.easeNone;

        public int getValues(int tweenType, float[] returnValues)
        {
            if (tweenType == 2)
            {
                returnValues[0] = Location.X;
                returnValues[1] = Location.Y;
                // The return value tells the engine how many numbers this tween type has.
                return 2;
            }
            // Any type other than 0 and 2 reads and writes Y.
            returnValues[0] = tweenType == 0 ? Location.X : Location.Y;
            return 1;
        }

        public void setValues(int tweenType, float[] newValues)
        {
            if (tweenType == 2)
            {
                Location = new Vector2(newValues[0], newValues[1]);
            }
            else if (tweenType == 0)
            {
                Location.X = newValues[0];
            }
            else
            {
                Location.Y = newValues[0];
            }
        }
    }

    /// <summary>
    /// Tween types of TweenTexture2D.
    /// </summary>
    public static class Anim
    {
        /// <summary>
        /// Only SCALE and ANGLE are tested for; every other type, POSITION_XY included, moves the
        /// position.
        /// </summary>
        public const int POSITION_XY = 1, SCALE = 3, ANGLE = 4;
    }

    /// <summary>
    /// An image with the position, scale and rotation its tweens move; _final_scale is the scale
    /// it was made with, where a pop comes back to.
    /// </summary>
    public class TweenTexture2D : TweenAccessor
    {
        public Texture2D _image;
        public float _final_scale;
        Vector2 _position, _scale;
        float _rotation;
        Color _color;

        public TweenTexture2D(Texture2D image, Vector2 position, Vector2 scale, float rotation, Color color)
        {
            _image = image;
            _position = position;
            _scale = scale;
            // Only the X scale is kept as the rest scale.
            _final_scale = scale.X;
            _rotation = rotation;
            _color = color;
        }

        public Vector2 getPosition() { return _position; }
        public Vector2 getScale() { return _scale; }
        public float getScaleX() { return _scale.X; }
        public float getScaleY() { return _scale.Y; }
        public float getRotation() { return _rotation; }
        public Color getColor() { return _color; }

        public int getValues(int tweenType, float[] returnValues)
        {
            if (tweenType == Anim.ANGLE)
            {
                returnValues[0] = _rotation;
                return 1;
            }
            // Scale and position both give two values, X then Y.
            Vector2 values = tweenType == Anim.SCALE ? _scale : _position;
            returnValues[0] = values.X;
            returnValues[1] = values.Y;
            return 2;
        }

        public void setValues(int tweenType, float[] newValues)
        {
            if (tweenType == Anim.ANGLE)
            {
                _rotation = newValues[0];
            }
            else if (tweenType == Anim.SCALE)
            {
                _scale = new Vector2(newValues[0], newValues[1]);
            }
            else
            {
                _position = new Vector2(newValues[0], newValues[1]);
            }
        }
    }
}
