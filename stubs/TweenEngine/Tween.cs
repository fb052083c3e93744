// Stand-in for the tween library the game was built on (not served on NuGet): tweens, the
// accessor interface the tweened objects implement, and the base that tweens and timelines share.
namespace TweenEngine
{
    public interface TweenAccessor
    {
        int getValues(int tweenType, float[] returnValues);
        void setValues(int tweenType, float[] newValues);
    }

    public abstract class BaseTween
    {
        protected float delay;
        internal bool done;

        // Advances by dt seconds; gives back the time left over once finished, or -1 while running.
        internal float Step(float dt)
        {
            if (delay > 0)
            {
                if (dt < delay)
                {
                    delay -= dt;
                    return -1;
                }
                dt -= delay;
                delay = 0;
            }
            float left = Run(dt);
            done = left >= 0;
            return left;
        }

        protected abstract float Run(float dt);
        internal abstract void Kill(object target);
    }

    public class Tween : BaseTween
    {
        readonly object targetObject;
        readonly int type;
        readonly float duration;
        readonly float[] from = new float[4], end = new float[4], values = new float[4];
        float elapsed;
        int count;
        bool relative, begun, killed;
        TweenEquation equation = TweenEquations.easeNone;

        Tween(object target, int tweenType, float seconds)
        {
            targetObject = target;
            type = tweenType;
            duration = seconds;
        }

        public static Tween to(object target, int type, float seconds)
        {
            return new Tween(target, type, seconds);
        }

        // A set tween has no duration: its target values are written on the manager's next update.
        public static Tween set(object target, int type)
        {
            return new Tween(target, type, 0);
        }

        public Tween target(float value)
        {
            return Target(false, value);
        }

        public Tween target(float v1, float v2)
        {
            return Target(false, v1, v2);
        }

        public Tween targetRelative(float value)
        {
            return Target(true, value);
        }

        Tween Target(bool isRelative, params float[] targetValues)
        {
            relative = isRelative;
            targetValues.CopyTo(end, 0);
            return this;
        }

        public Tween ease(TweenEquation easing)
        {
            equation = easing;
            return this;
        }

        public Tween Delay(float seconds)
        {
            delay += seconds;
            return this;
        }

        public Tween start(TweenManager manager)
        {
            manager.add(this);
            return this;
        }

        protected override float Run(float dt)
        {
            if (killed)
            {
                return dt;
            }
            // Only targets that implement TweenAccessor themselves work in this stub; the library
            // also looks up accessors registered for the target's type.
            TweenAccessor accessor = (TweenAccessor)targetObject;
            if (!begun)
            {
                begun = true;
                count = accessor.getValues(type, from);
                if (relative)
                {
                    for (int i = 0; i < count; i++)
                    {
                        end[i] += from[i];
                    }
                }
            }
            elapsed += dt;
            if (elapsed >= duration)
            {
                accessor.setValues(type, end);
                return elapsed - duration;
            }
            float progress = equation(elapsed / duration);
            for (int i = 0; i < count; i++)
            {
                values[i] = from[i] + (end[i] - from[i]) * progress;
            }
            accessor.setValues(type, values);
            return -1;
        }

        /// <summary>
        /// A killed tween still waiting out its delay stays in this stub's manager until the delay
        /// has passed, whereas the library drops killed tweens on its next update.
        /// </summary>
        internal override void Kill(object target)
        {
            if (targetObject == target)
            {
                killed = true;
            }
        }
    }
}
