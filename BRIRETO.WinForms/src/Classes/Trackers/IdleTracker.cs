/*
 * On each application idle, calls the base RaiseEvent, passing whether user activity happened
 * since LastRaise. OnRaiseEvent forwards this to UpdateSuggested.
 */
using System;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Classes.Trackers
{
	public class IdleTracker : ActivityEventsHandler
	{
		private bool _isTimeoutEnabled;

		public bool IsTimeoutEnabled
		{
			get { return _isTimeoutEnabled; }
			set
			{
				// Toggling the flag calls RaiseEvent(false) right away.
				if (_isTimeoutEnabled != value)
				{
					_isTimeoutEnabled = value;
					RaiseEvent(false);
				}
			}
		}

		public event EventHandler UpdateSuggested;

		protected override void OnRaiseEvent()
		{
			UpdateSuggested?.Invoke(this, EventArgs.Empty);
		}

		protected override void SubscribeEvents()
		{
			base.SubscribeEvents();
			Application.Idle += OnHandleIdle;
		}

		protected override void UnsubscribeEvents()
		{
			base.UnsubscribeEvents();
			Application.Idle -= OnHandleIdle;
		}

		private void OnHandleIdle(object sender, EventArgs e)
		{
			RaiseEvent(LastRaise < UserActivityCatcher.Instance.LastUserActivity);
		}

		/// <summary>
		/// While IsTimeoutEnabled is true, the base timer stays on even when disabling is
		/// requested.
		/// </summary>
		protected override void SetTimerEnabled(bool isEnabled)
		{
			base.SetTimerEnabled(isEnabled || IsTimeoutEnabled);
		}
	}
}
