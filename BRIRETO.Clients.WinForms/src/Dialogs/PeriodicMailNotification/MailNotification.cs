/*
 * Holds one user's mail notification setup (group, notification types, either a schedule or an
 * immediate timeout, mail settings), which is XML-serialized, and drives the sending. Activate
 * picks schedule mode when MailSchedule is set and immediate mode otherwise, creating the matching
 * subscription object with SendMail as its callback. Deactivate tears down whichever mode is
 * active, and Activate calls it first, so at most one mode runs at a time. SendMail builds the
 * text, skips it when it equals the last text sent, and otherwise sends it synchronously through
 * Mailer. The outcome goes into LastMailStatus, which raises MailStatusChanged.
 */
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Classes.Mail;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace BRIRETO.Clients.WinForms.Dialogs.PeriodicMailNotification
{
    [XmlSerializable]
    public class MailNotification : IComparable<MailNotification>
    {
        /// <summary>
        /// Raised with null args on every LastMailStatus assignment, including the "Not sent" case.
        /// </summary>
        public event EventHandler MailStatusChanged;

        private Schedule _mailSchedule;

        /// <summary>
        /// These flags make Deactivate safe to repeat: unsubscribing happens only for the mode that
        /// is actually active.
        /// </summary>
        private bool _isScheduleActivated;

        private bool _isImmediateActivated;

        private ImmediateNotificationSubscription _immediateSubscription;

        private ScheduleNotificationSubscription _scheduleSubscription;

        private MailSettings _mailSettings;

        /// <summary>
        /// Passed to Mailer.SendAsync with each mail and used as the sort key in CompareTo.
        /// </summary>
        public string MailNotificationGroup { get; set; } = string.Empty;

        public Schedule MailSchedule
        {
            get
            {
                return _mailSchedule;
            }
            set
            {
                _mailSchedule = value;
            }
        }

        /// <summary>
        /// Minutes of delay for immediate mode. It is read only when the subscription is created,
        /// so a change takes effect only after Activate is called again.
        /// </summary>
        public int ImmediateTimeout
        {
            get
            {
                return _immediateTimeout;
            }
            set
            {
                _immediateTimeout = value;
            }
        }

        /// <summary>
        /// The same list object is handed to the immediate subscription, which filters events
        /// against it.
        /// </summary>
        public List<NotificationType> MailNotificationTypes { get; set; }

        /// <summary>
        /// Settings are stored before anything is subscribed, so SendMail always has them once a
        /// timer can fire.
        /// </summary>
        public void Activate(MailSettings mailSettings)
        {
            _mailSettings = mailSettings;
            // Clears any earlier subscription so that re-activating never leaves two timers
            // sending for this notification.
            Deactivate();
            if (_mailSchedule != null)
            {
                ActivateSchedule();
            }
            else
            {
                ActivateImmediate();
            }
        }

        public void Deactivate()
        {
            DeactivateSchedule();
            DeactivateImmediate();
        }

        private void ActivateSchedule()
        {
            SubscribeSchedule();
            _isScheduleActivated = true;
        }

        private void ActivateImmediate()
        {
            SubscribeImmediate();
            _isImmediateActivated = true;
        }

        private void DeactivateSchedule()
        {
            if (!_isScheduleActivated)
            {
                return;
            }
            UnsubscribeSchedule();
            _isScheduleActivated = false;
        }

        private void DeactivateImmediate()
        {
            if (!_isImmediateActivated)
            {
                return;
            }
            UnsubscribeImmediate();
            _isImmediateActivated = false;
        }

        private void SubscribeImmediate()
        {
            // A fresh subscription each time captures the current types and timeout.
            _immediateSubscription = new ImmediateNotificationSubscription(this, MailNotificationTypes, _immediateTimeout, SendMail);
            _immediateSubscription.Subscribe();
        }

        private void UnsubscribeImmediate()
        {
            _immediateSubscription.Unsubscribe();
            _immediateSubscription = null;
        }

        private void SubscribeSchedule()
        {
            // The schedule object is captured here, so replacing MailSchedule later needs a new
            // Activate.
            _scheduleSubscription = new ScheduleNotificationSubscription(this, MailSchedule, SendMail);
            _scheduleSubscription.Subscribe();
        }

        private void UnsubscribeSchedule()
        {
            _scheduleSubscription.Unsubscribe();
            _scheduleSubscription = null;
        }

        public string LastMailStatus
        {
            get
            {
                return _lastMailStatus;
            }
            set
            {
                _lastMailStatus = value;
                OnMailStatusChanged();
            }
        }

        /// <summary>
        /// Runs from a timer tick; the sender and args are ignored. It blocks until sending
        /// finishes.
        /// </summary>
        private void SendMail(object sender, System.EventArgs e)
        {
            var mailText = Singleton<NotifyMailText>.Instance.CreateMailText(this);
            // Identical content is not resent. _lastSentText is updated only after a successful
            // send, so a failed mail is tried again next time.
            if (mailText == _lastSentText)
            {
                LastMailStatus = "Not sent".Localize();
                return;
            }
            if (SendSmtp(mailText))
            {
                _lastSentText = mailText;
            }
        }

        [XmlIgnore]
        public MailSettings MailSettings
        {
            get
            {
                return _mailSettings;
            }
            set
            {
                _mailSettings = value;
            }
        }

        private bool SendSmtp(string mailText)
        {
            bool result = false;
            // Runs the async send on the thread pool and waits for it. The lambda captures result,
            // which is read after Wait returns.
            Task.Run(async () => result = await SendSmtpAsync(mailText)).Wait();
            return result;
        }

        private async Task<bool> SendSmtpAsync(string mailText)
        {
            try
            {
                // The last argument is always an empty list.
                var result = await new Mailer().SendAsync(_mailSettings, $"{Global.Labeling.AppTitle} mail notification", mailText, MailNotificationGroup, new List<string>());
                // This runs after an await on a pool thread, so MailStatusChanged handlers may be
                // called off the UI thread.
                LastMailStatus = (result ? "Sent successful ({0})" : "Sending failed ({0})").Localize(DateTime.Now.ToLongTimeString());
                return result;
            }
            catch (Exception ex)
            {
                // Exceptions are turned into a status message and a false result, so nothing
                // propagates to SendSmtp.
                LastMailStatus = "Send failed ({0}). Error: {1}".Localize(DateTime.Now.ToLongTimeString(), ex.ToString());
                return false;
            }
        }

        private void OnMailStatusChanged()
        {
            MailStatusChanged?.Invoke(this, null);
        }

        /// <summary>
        /// Orders notifications by group name using string.CompareTo, which is culture-sensitive.
        /// </summary>
        public int CompareTo(MailNotification other)
        {
            return MailNotificationGroup.CompareTo(other.MailNotificationGroup);
        }

        private int _immediateTimeout = int.MinValue;

        private string _lastMailStatus = string.Empty;

        private string _lastSentText = string.Empty;

        /// <summary>
        /// With types [PnL, FilledOrders] the loop builds "PnL, FilledOrders, ", and the trailing
        /// ", " is then cut off.
        /// </summary>
        public override string ToString()
        {
            var notificationTypes = new StringBuilder();
            foreach(var nt in MailNotificationTypes)
            {
                notificationTypes.Append(nt.ToString()).Append(", ");
            }
            // The guard skips the trim when the list is empty.
            if (notificationTypes.Length >= 2)
                notificationTypes.Remove(notificationTypes.Length - 2, 2);
            var schedule = MailSchedule != null ? MailSchedule.ToString() : "Immediate (Timeout: {0} min.)".Localize(ImmediateTimeout);
            return "Subscription types : {0}; Schedule : {1}".Localize(notificationTypes, schedule);
        }
    }
}
