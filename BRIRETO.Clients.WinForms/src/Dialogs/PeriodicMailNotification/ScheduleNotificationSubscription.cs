/*
 * Calls the send callback at each time returned by Schedule.GetNextFireTime, using a Windows Forms
 * timer that is re-armed after each send. Timer.Interval is an int of milliseconds, so long waits
 * are capped at int.MaxValue (about 24.8 days). The tick then checks the real remaining time and
 * re-arms if the target is not yet due. If the next fire time has already passed, nothing is
 * armed.
 */
using System;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Dialogs.PeriodicMailNotification
{

    public class ScheduleNotificationSubscription
    {
        private readonly Schedule _schedule;
        private readonly Timer _timer = new Timer();
        private readonly EventHandler _draftSender;
        private DateTime _fireTime;

        public ScheduleNotificationSubscription(MailNotification subscriber, Schedule schedule, EventHandler draftSender)
        {
            _schedule = schedule;
            _draftSender = draftSender;
            _timer.Tick += TimerTick;
            _timer.Tag = subscriber;
        }

        public void Subscribe()
        {
            _fireTime = _schedule.GetNextFireTime();
            var span = _fireTime - DateTime.Now;
            if (span.TotalMilliseconds < 1)
            {
                // Do not raise. It means that schedule goes to the past
                return;
            }
            // E.g. a fire time 30 days away is about 2.59e9 ms, which is capped to 2147483647 ms
            // and finished off by later ticks.
            _timer.Interval = (int)Math.Min(span.TotalMilliseconds, int.MaxValue);
            _timer.Start();
        }

        private void TimerTick(object sender, System.EventArgs e)
        {
            _timer.Stop();
            var remaining = _fireTime - DateTime.Now;
            // The tick came early, either because of the cap or because of timer drift, so it
            // waits for the rest of the time.
            if (remaining.TotalMilliseconds >= 1)
            {
                _timer.Interval = (int)Math.Min(remaining.TotalMilliseconds, int.MaxValue);
                _timer.Start();
                return;
            }
            _draftSender(_timer.Tag, null);
            // Asks the schedule for its next occurrence and arms the timer again.
            Subscribe();
        }

        /// <summary>
        /// Only stops the timer; a later Subscribe recomputes the next fire time.
        /// </summary>
        public void Unsubscribe()
        {
            _timer.Stop();
        }
    }
}
