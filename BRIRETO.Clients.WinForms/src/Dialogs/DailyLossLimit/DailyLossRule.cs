/*
 * Holds a daily-loss rule's condition, action and alert settings, and delivers its alerts. Check
 * evaluates the condition against a balance and remembers the result. The occurrence counter is
 * advanced and reset by outside calls, and it decides whether the alert dialog still offers to
 * suppress further alerts. E-mail alerts are batched: messages accumulate and go out at most about
 * once per ten-minute interval, using a one-shot timer when the last mail was recent.
 */
using System;
using System.Collections.Generic;
using BRIRETO.WinForms.Dialogs;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Text;
using BRIRETO.WinForms.Filtering;
using BRIRETO.Filtering.FilterDescriptions;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.ExtListView;
using BRIRETO.WinForms.Classes;
using System.Threading.Tasks;
using BRIRETO.WinForms.Classes.Mail;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Utils;
using System.Linq;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.Controls;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtListView;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit
{
	[XmlSerializable]
	public class DailyLossAlert : ICloneable
	{
		bool _enabled = true;
		public bool Enabled 
		{
			get { return _enabled; }
			set { _enabled = value; }
		}
		
		bool _enabledSound;
		public bool EnabledSound
		{
			get { return _enabledSound; }
			set { _enabledSound = value; }
		}
		
		bool _enabledEmail;
		public bool EnabledEmail
		{
			get { return _enabledEmail; }
			set { _enabledEmail = value; }
		}

		bool _enabledAlert = true;
		public bool EnabledAlert
		{
			get { return _enabledAlert; }
			set { _enabledAlert = value; }
		}

		string _email = string.Empty;
		public string Email
		{
			get { return _email; }
			set { _email = value; }
		}
		
		string _soundPath = string.Empty;
		public string SoundPath
		{
			get { return _soundPath; }
			set { _soundPath = value; }
		}

		int _alertOccurrences = 1;
		public int AlertOccurrences
		{
			get { return _alertOccurrences; }
			set { _alertOccurrences = value; }
		}

		/// <summary>
		/// Indexed as [sound, e-mail, dialog], with false as 0 and true as 1. For example, sound
		/// off, e-mail on and dialog on select "Yes(E-mail,Dialog)".
		/// </summary>
		readonly string[,,] _stringViewTable =
			{
				{
					// Sound == false
					{ "No", "Yes(Dialog)"},
					{ "Yes(E-mail)", "Yes(E-mail,Dialog)" }
				},
				{
					// Sound == true
					{ "Yes(Sound)", "Yes(Sound,Dialog)" },
					{ "Yes(Sound,E-mail)", "Yes(Sound,E-mail,Dialog)" }
				}
			};

		public override string ToString()
		{
			if (!this.Enabled)
				return "No";
			return _stringViewTable[Convert.ToInt32(EnabledSound), Convert.ToInt32(EnabledEmail), Convert.ToInt32(EnabledAlert)];
		}

		public object Clone()
		{
			return this.MemberwiseClone();
		}
	}
	
	[XmlSerializable]
	public class DailyLossRule : ICloneable
	{
		public bool Enabled { get; set; } = true;
		public FilterDescription<TotalBalance> Condition { get; set; } 
			= new FilterDescription<TotalBalance>();
		public DailyLossAction Action { get; set; }
		public DailyLossAlert Alert { get; set;} = new DailyLossAlert();

		Timer _emailTimer;
		readonly TimeSpan _emailInterval = TimeSpan.FromMinutes(10d);
		DateTime _lastMailTime = DateTime.MinValue;
		readonly StringBuilder _messageAccumulator = new StringBuilder();
		int _occurrencesCount;
		bool _lastCheckResult;

		public bool GetLastCheckResult()
		{
			return _lastCheckResult;
		}
		
		public bool Check(TotalBalance balance)
		{
			if (!Enabled)
				return false;
			_lastCheckResult = Condition.CreateFilter().Test(balance);
			return _lastCheckResult;
		}

		public object Clone()
		{
			// Condition and Alert are copied separately so that editing the copy's condition or
			// alert settings leaves this rule unchanged.
			DailyLossRule copy = this.MemberwiseClone() as DailyLossRule;
			copy.Condition = BRIRETO.WinForms.Classes.Tools.Clone(this.Condition);
			copy.Alert = this.Alert.Clone() as DailyLossAlert;
			return copy;
		}
		
		internal bool IsTriggered()
		{
			// Uses equality. The count reaches the limit only through single StepOccurrence
			// increments or through the suppress action below, which sets it exactly to the limit.
			return _occurrencesCount == Alert.AlertOccurrences;
		}

		internal void Reset()
		{
			_occurrencesCount = 0;
			_lastCheckResult = false;
		}

		internal void StepOccurrence()
		{
			_occurrencesCount++;
		}

		internal void DoAlert(Form owner, string message)
		{
			if (!Alert.Enabled)
				return;
			if(Alert.EnabledAlert)
			{
				// Until the limit is reached, the dialog offers to suppress further alerts. With
				// AlertOccurrences 3 and two occurrences counted, it reads "(1 left)", and
				// choosing it moves the count straight to the limit.
				if (IsTriggered())
					MessageDialog.AlertModeless(owner, message);
				else
					MessageDialog.AlertModeless(owner, message, () => _occurrencesCount = Alert.AlertOccurrences, Resources.Localize("Suppress additional alerts ({0} left)", Alert.AlertOccurrences - _occurrencesCount));
			}
			if(Alert.EnabledSound){
				Sound.Play(Alert.SoundPath);
			}
			if(Alert.EnabledEmail){
				_messageAccumulator.AppendLine(message);
				// While a timer is pending, new messages only accumulate and go out with its
				// batch. Otherwise mail is sent now if the last one was more than ten minutes ago,
				// and if not, a timer sends the batch after a full interval.
				if (_emailTimer == null)
				{
					if (DateTime.Now - _lastMailTime > _emailInterval)
						SendMail().FireAndForget();
					else
					{
						_emailTimer = new Timer { Interval = (int)_emailInterval.TotalMilliseconds };
						_emailTimer.Tick += timer_Tick;
						_emailTimer.Start();
					}
				}
			}
		}

		async void timer_Tick(object sender, EventArgs e)
		{
			// The timer is released and cleared before the await, so alerts that arrive during the
			// send can schedule a new timer.
			_emailTimer.Tick -= timer_Tick;
			_emailTimer.Dispose();
			_emailTimer = null;

			await SendMail();
		}

		async Task SendMail()
		{
			_lastMailTime = DateTime.Now;
			if (!String.IsNullOrEmpty(Alert.Email))
			{
				_messageAccumulator.Append(String.Format("\n\n{0}\nThis email was generated automatically by {1}", DateTime.Now, Global.Labeling.AppTitle));
				try
				{
					var mailer = Global.Client.Connection.Aggregate.IsConnected ? new Mailer(Global.LoggedUserName) : new Mailer(null);
					var body = _messageAccumulator.ToString();
					await mailer.SendAsync(DailyLossManager.Instance.MailSettings, Global.Labeling.AppTitle + ". Risk Monitor Message", body, Alert.Email, new List<string>());
					// Removes only the text just sent, so messages appended during the await stay
					// for the next mail. If the send fails, all the accumulated text is kept.
					_messageAccumulator.Remove(0, Math.Min(body.Length, _messageAccumulator.Length));
				}
				catch
				{
					EmailError();
				}
			}
			// Stamped again after the send so that the interval counts from completion. It is also
			// set when no address is configured.
			_lastMailTime = DateTime.Now;
		}
		
		void EmailError()
		{
			// Turns off mailing in the shared settings after a send failure and tells the user.
			DailyLossManager.Instance.MailSettings.SendMail = false;
			MessageDialog.AlertLocalized(OwnerStyle.LastFocused, "Cannot send emails. Please check Mail Settings");
		}
	}
}
