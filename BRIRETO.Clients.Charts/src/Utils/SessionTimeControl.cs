/*
 * Edits a copy of a session-time setting through three exclusive radio buttons and two time
 * pickers. Checking a button stores its type in the copy and reloads both pickers from the copy.
 * Each picker change writes its time of day back to the copy.
 */
using System;
using System.Windows.Forms;
using BRIRETO.Common;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.WinForms;

namespace BRIRETO.Clients.Charts.Utils
{
	public partial class SessionTimeControl : UserControl
	{
		internal SessionTime SessionTime;

		public SessionTimeControl(SessionTime SessionTime)
		{
			InitializeComponent();
			// The caller's object is left unchanged, and the checks below read the parameter's
			// type, not the copy's.
			this.SessionTime = new SessionTime(SessionTime);

			rb24hours.Checked = (SessionTime.Type == SessionTimeType.TwentyFourHour);
			rbContractSetup.Checked = (SessionTime.Type == SessionTimeType.ContractSetup);
			rbCustom.Checked = (SessionTime.Type == SessionTimeType.Custom);

			UpdateTimes();
		}

		private void rb24hours_CheckedChanged(object sender, EventArgs e)
		{
			if (rb24hours.Checked)
			{
				SessionTime.Type = SessionTimeType.TwentyFourHour;
				UpdateTimes();
			}
		}

		private void UpdateTimes()
		{
			// Today's date only carries the time, since the ValueChanged handlers keep just
			// TimeOfDay.
			dtpStart.Value = DateTime.Today.Add((TimeSpan)SessionTime.StartTime);
			dtpStop.Value = DateTime.Today.Add((TimeSpan)SessionTime.StopTime);
		}

		private void rbContractSetup_CheckedChanged(object sender, EventArgs e)
		{
			if (rbContractSetup.Checked)
			{
				SessionTime.Type = SessionTimeType.ContractSetup;
				UpdateTimes();
			}
		}

		private void rbCustom_CheckedChanged(object sender, EventArgs e)
		{
			// This runs before the Checked test, so the pickers are disabled again when another
			// button takes over.
			dtpStart.Enabled = dtpStop.Enabled = rbCustom.Checked;
			if (rbCustom.Checked)
			{
				SessionTime.Type = SessionTimeType.Custom;
				UpdateTimes();
			}
		}

		private void dtpStart_ValueChanged(object sender, EventArgs e)
		{
			SessionTime.StartTime = (StoredTimeSpan)dtpStart.Value.TimeOfDay;
		}

		private void dtpStop_ValueChanged(object sender, EventArgs e)
		{
			SessionTime.StopTime = (StoredTimeSpan)dtpStop.Value.TimeOfDay;
		}
	}
}
