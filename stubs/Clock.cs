// Stands in for Windows Phone's storyboards and DispatcherTimer, all on one clock that moves only when
// Advance is called. Animations change no values: they only take time.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Phone
{
    public static class Clock
    {
        static readonly List<Alarm> alarms = new List<Alarm>();
        static long count;

        public static TimeSpan Now { get; private set; }

        internal static Alarm Schedule(TimeSpan delay, Action action)
        {
            var alarm = new Alarm(Now + delay, count++, action);
            alarms.Add(alarm);
            return alarm;
        }

        internal static void Cancel(Alarm alarm) => alarms.Remove(alarm);
        internal static void Clear() => alarms.Clear();

        // Moves the clock on, running what falls due on the way in order.
        public static void Advance(TimeSpan time)
        {
            var end = Now + time;
            Alarm next;
            while ((next = alarms.OrderBy(a => a.Due).ThenBy(a => a.Order).FirstOrDefault()) != null && next.Due <= end)
            {
                alarms.Remove(next);
                Now = next.Due;
                next.Action();
            }
            Now = end;
        }
    }

    internal record Alarm(TimeSpan Due, long Order, Action Action);
}

namespace System.Windows.Threading
{
    public class DispatcherTimer
    {
        Phone.Alarm next;

        public TimeSpan Interval { get; set; }
        public event EventHandler Tick;

        public void Start()
        {
            Phone.Clock.Cancel(next);
            next = Phone.Clock.Schedule(Interval, Fire);
        }

        public void Stop() => Phone.Clock.Cancel(next);

        void Fire()
        {
            next = Phone.Clock.Schedule(Interval, Fire);
            Tick?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace System.Windows.Media.Animation
{
    public class Timeline
    {
        internal UIElement Target;

        /// <summary>
        /// An unset Duration is zero here, so the timeline completes at the next Advance. In
        /// Silverlight an unset animation duration resolves to one second.
        /// </summary>
        public TimeSpan Duration { get; set; }
        public event EventHandler Completed;

        internal virtual TimeSpan Length => Duration;
        internal void OnCompleted() => Completed?.Invoke(this, EventArgs.Empty);
    }

    public class DoubleAnimation : Timeline { }

    public class DoubleAnimationUsingKeyFrames : Timeline
    {
        public List<LinearDoubleKeyFrame> KeyFrames { get; } = new List<LinearDoubleKeyFrame>();

        internal override TimeSpan Length => KeyFrames.Select(k => k.KeyTime).DefaultIfEmpty().Max();
    }

    public class LinearDoubleKeyFrame
    {
        public TimeSpan KeyTime { get; set; }
    }

    public class Storyboard : Timeline
    {
        Phone.Alarm run;

        public List<Timeline> Children { get; } = new List<Timeline>();

        /// <summary>
        /// A Duration set on the Storyboard itself is ignored here. Silverlight would use that
        /// Duration as the storyboard's length.
        /// </summary>
        internal override TimeSpan Length => Children.Select(c => c.Length).DefaultIfEmpty().Max();

        public static void SetTarget(Timeline timeline, UIElement target) => timeline.Target = target;

        // Completes after its longest child: the children's Completed, then its own, unless a handler
        // stops or begins it again.
        public void Begin()
        {
            Stop();
            Phone.Alarm mine = null;
            mine = run = Phone.Clock.Schedule(Length, () =>
            {
                foreach (var child in Children)
                {
                    if (run != mine)
                        return;
                    child.OnCompleted();
                }
                if (run == mine)
                {
                    run = null;
                    OnCompleted();
                }
            });
        }

        public void Stop()
        {
            Phone.Clock.Cancel(run);
            run = null;
        }
    }
}
