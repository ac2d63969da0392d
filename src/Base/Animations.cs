using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace CalnoVik.Base
{
    /// <summary>
    /// Runs animation sequences on the UI thread: a Windows Forms timer steps every sequence it
    /// holds until each has run all its animations.
    /// </summary>
    public class AnimationManager : Component
    {
        private readonly List<AnimationSequence> sequences = new List<AnimationSequence>();
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 10 };

        public AnimationManager()
        {
            timer.Tick += Event_timer_Tick;
        }

        /// <summary>Starts the sequence at once.</summary>
        public void Add(AnimationSequence sequence)
        {
            sequences.Add(sequence);
            timer.Start();
        }

        /// <summary>Drops every sequence that has not finished.</summary>
        public void Clear()
        {
            sequences.Clear();
            timer.Stop();
        }

        private void Event_timer_Tick(object sender, EventArgs e)
        {
            sequences.RemoveAll(sequence => sequence.Step(DateTime.Now));
            if (sequences.Count == 0)
            {
                timer.Stop();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>Runs its animations one after another.</summary>
    public class AnimationSequence
    {
        private readonly Animation[] animations;
        private int index;
        private DateTime started;

        public AnimationSequence(params Animation[] animations)
        {
            this.animations = animations;
        }

        /// <summary>True once the last animation has finished.</summary>
        internal bool Step(DateTime now)
        {
            while (index < animations.Length)
            {
                if (started == default(DateTime))
                {
                    started = now;
                }
                if (!animations[index].Step(now - started))
                {
                    return false;
                }
                index++;
                started = default(DateTime);
            }
            return true;
        }
    }

    public abstract class Animation
    {
        /// <summary>Moves the animation to the time since it began; true once it is finished.</summary>
        internal abstract bool Step(TimeSpan elapsed);
    }

    /// <summary>Waits for its duration.</summary>
    public class DelayAnimation : Animation
    {
        private readonly TimeSpan duration;

        public DelayAnimation(TimeSpan duration)
        {
            this.duration = duration;
        }

        internal override bool Step(TimeSpan elapsed)
        {
            return elapsed >= duration;
        }
    }

    /// <summary>
    /// Moves a property of the target from its value when the animation begins to a given value
    /// over a duration, or, without a duration, sets it at once.
    /// </summary>
    public class PropertyAnimation : Animation
    {
        private readonly PropertyInfo property;
        private readonly object target;
        private readonly object to;
        private readonly TimeSpan duration;
        private readonly IntegerAnimator animator;
        private object from;

        public PropertyAnimation(string property, object target, object to, TimeSpan duration, IntegerAnimator animator)
        {
            this.property = target.GetType().GetProperty(property);
            this.target = target;
            this.to = to;
            this.duration = duration;
            this.animator = animator;
        }

        public PropertyAnimation(string property, object target, object value)
            : this(property, target, value, TimeSpan.Zero, null)
        {
        }

        internal override bool Step(TimeSpan elapsed)
        {
            if (animator == null || elapsed >= duration)
            {
                property.SetValue(target, to, null);
                return true;
            }
            if (from == null)
            {
                from = property.GetValue(target, null);
            }
            property.SetValue(target, animator.Interpolate(from, to, elapsed.TotalMilliseconds / duration.TotalMilliseconds), null);
            return false;
        }
    }

    /// <summary>Gives the integer a given part of the way from one value to another.</summary>
    public class IntegerAnimator
    {
        public object Interpolate(object from, object to, double progress)
        {
            return (int)from + (int)Math.Round(((int)to - (int)from) * progress);
        }
    }
}
