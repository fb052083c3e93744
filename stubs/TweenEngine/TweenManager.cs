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
                running[i].Step(deltaSeconds);
            running.RemoveAll(t => t.done);
        }

        // Stops every tween on the target, also those inside timelines; values stay where they are.
        public void killTarget(object target)
        {
            foreach (BaseTween tween in running)
                tween.Kill(target);
        }
    }

    public class TweenEquation
    {
        readonly Func<float, float> function;

        public TweenEquation(Func<float, float> f)
        {
            function = f;
        }

        public float compute(float t)
        {
            return function(t);
        }
    }

    // Penner's easing equations, t from 0 to 1.
    public static class TweenEquations
    {
        const float S = 1.70158f, TwoPi = (float)(2 * Math.PI);

        public static readonly TweenEquation easeNone = new TweenEquation(t => t);
        public static readonly TweenEquation easeInBack = new TweenEquation(t => t * t * ((S + 1) * t - S));
        public static readonly TweenEquation easeOutBack = new TweenEquation(t => { t -= 1; return t * t * ((S + 1) * t + S) + 1; });
        public static readonly TweenEquation easeOutElastic = new TweenEquation(t =>
            t <= 0 ? 0 : t >= 1 ? 1 : (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075f) * TwoPi / 0.3f)) + 1);
        public static readonly TweenEquation easeInOutElastic = new TweenEquation(t =>
        {
            if (t <= 0 || t >= 1)
                return t <= 0 ? 0 : 1;
            t = t * 2 - 1;
            float wave = (float)Math.Sin((t - 0.1125f) * TwoPi / 0.45f);
            return t < 0 ? -0.5f * (float)Math.Pow(2, 10 * t) * wave : 0.5f * (float)Math.Pow(2, -10 * t) * wave + 1;
        });
    }
}
