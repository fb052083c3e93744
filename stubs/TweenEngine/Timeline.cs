// Stand-in for the tween library's timelines (not served on NuGet): sequences run their children
// one after another, parallels run them together; begin/end nest timelines while building.
using System.Collections.Generic;

namespace TweenEngine
{
    public class Timeline : BaseTween
    {
        readonly bool sequence;
        readonly List<BaseTween> children = new List<BaseTween>();
        Timeline parent, current;
        int index;

        Timeline(bool isSequence)
        {
            sequence = isSequence;
            current = this;
        }

        public static Timeline createSequence()
        {
            return new Timeline(true);
        }

        public static Timeline createParallel()
        {
            return new Timeline(false);
        }

        public Timeline beginSequence()
        {
            return Begin(new Timeline(true));
        }

        public Timeline beginParallel()
        {
            return Begin(new Timeline(false));
        }

        Timeline Begin(Timeline child)
        {
            child.parent = current;
            current.children.Add(child);
            current = child;
            return this;
        }

        /// <summary>
        /// At the outermost timeline this stub leaves end() without effect, while the library
        /// throws when there is nothing left to end.
        /// </summary>
        public Timeline end()
        {
            if (current.parent != null)
            {
                current = current.parent;
            }
            return this;
        }

        public Timeline push(Tween tween)
        {
            current.children.Add(tween);
            return this;
        }

        public Timeline Delay(float seconds)
        {
            delay += seconds;
            return this;
        }

        public Timeline start(TweenManager manager)
        {
            manager.add(this);
            return this;
        }

        protected override float Run(float dt)
        {
            if (sequence)
            {
                for (; index < children.Count; index++)
                {
                    dt = children[index].Step(dt);
                    if (dt < 0)
                    {
                        return -1;
                    }
                }
                return dt;
            }
            float left = dt;
            bool finished = true;
            foreach (BaseTween child in children)
            {
                if (child.done)
                {
                    continue;
                }
                float childLeft = child.Step(dt);
                if (childLeft < 0)
                {
                    finished = false;
                }
                else if (childLeft < left)
                {
                    left = childLeft;
                }
            }
            return finished ? left : -1;
        }

        internal override void Kill(object target)
        {
            foreach (BaseTween child in children)
            {
                child.Kill(target);
            }
        }
    }
}
