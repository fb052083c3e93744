// Stand-in for the tween library's manager and easing equations (not served on NuGet).
using System;
using System.Collections.Generic;

namespace TweenEngine
{
    public class TweenManager
    {
        readonly List<BaseTween> running = new List<BaseTween>();

        internal void add(BaseTween tween)
        {
            running.Add(tween);
        }

        public void update(float deltaSeconds)
        {
            for (int i = 0; i < running.Count; i++)
            {
                running[i].Step(deltaSeconds);
            }
            running.RemoveAll(IsDone);
        }

        static bool IsDone(BaseTween tween)
        {
            return tween.done;
        }

        // Stops every tween on the target, also those inside timelines; values stay where they are.
        public void killTarget(object target)
        {
            // Each timeline hands the kill on to its children, so only the matching tweens stop
            // and the rest of the timeline runs on; the library instead kills a whole timeline
            // that holds the target.
            foreach (BaseTween tween in running)
            {
                tween.Kill(target);
            }
        }
    }

    public delegate float TweenEquation(float time);

    // Penner's easing equations, time from 0 to 1.
    public static class TweenEquations
    {
        const float Overshoot = 1.70158f, TwoPi = (float)(2 * Math.PI);

        public static readonly TweenEquation easeNone = None;
        public static readonly TweenEquation easeInBack = InBack;
        public static readonly TweenEquation easeOutBack = OutBack;
        public static readonly TweenEquation easeOutElastic = OutElastic;
        public static readonly TweenEquation easeInOutElastic = InOutElastic;

        static float None(float time)
        {
            return time;
        }

        static float InBack(float time)
        {
            return time * time * ((Overshoot + 1) * time - Overshoot);
        }

        static float OutBack(float time)
        {
            time -= 1;
            return time * time * ((Overshoot + 1) * time + Overshoot) + 1;
        }

        static float OutElastic(float time)
        {
            if (time <= 0 || time >= 1)
            {
                return time <= 0 ? 0 : 1;
            }
            return (float)(Math.Pow(2, -10 * time) * Math.Sin((time - 0.075f) * TwoPi / 0.3f)) + 1;
        }

        static float InOutElastic(float time)
        {
            if (time <= 0 || time >= 1)
            {
                return time <= 0 ? 0 : 1;
            }
            time = time * 2 - 1;
            float wave = (float)Math.Sin((time - 0.1125f) * TwoPi / 0.45f);
            if (time < 0)
            {
                return -0.5f * (float)Math.Pow(2, 10 * time) * wave;
            }
            return 0.5f * (float)Math.Pow(2, -10 * time) * wave + 1;
        }
    }
}
