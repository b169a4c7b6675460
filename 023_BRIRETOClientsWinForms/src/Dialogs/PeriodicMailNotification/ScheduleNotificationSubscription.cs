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

        public ScheduleNotificationSubscription(MailNotification subscriber, Schedule schedule, EventHandler draftSender)
        {
            _schedule = schedule;
            _draftSender = draftSender;
            _timer.Tick += TimerTick;
            _timer.Tag = subscriber;
        }

        public void Subscribe()
        {
            var span = _schedule.GetNextFireTime() - DateTime.Now;
            if ((int)span.TotalMilliseconds <= 0)
            {
                // Do not raise. It means that schedule goes to the past
                return;
            }
            _timer.Interval = (int)span.TotalMilliseconds;
            _timer.Start();
        }

        private void TimerTick(object sender, System.EventArgs e)
        {
            _timer.Stop();
            _draftSender(_timer.Tag, null);
            Subscribe();
        }

        public void Unsubscribe()
        {
            _timer.Stop();
        }
    }
}
