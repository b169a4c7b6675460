using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Common;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.WinForms;

namespace BRIRETO.Clients.Charts.Utils
{
	partial class SessionTimeControl
	{
		private IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SessionTimeControl));
			this.rb24hours = new System.Windows.Forms.RadioButton();
			this.rbContractSetup = new System.Windows.Forms.RadioButton();
			this.rbCustom = new System.Windows.Forms.RadioButton();
			this.dtpStart = new System.Windows.Forms.DateTimePicker();
			this.dtpStop = new System.Windows.Forms.DateTimePicker();
			this.SuspendLayout();
			// 
			// rb24hours
			// 
			resources.ApplyResources(this.rb24hours, "rb24hours");
			this.rb24hours.Name = "rb24hours";
			this.rb24hours.TabStop = true;
			this.rb24hours.UseVisualStyleBackColor = true;
			this.rb24hours.CheckedChanged += new System.EventHandler(this.rb24hours_CheckedChanged);
			// 
			// rbContractSetup
			// 
			resources.ApplyResources(this.rbContractSetup, "rbContractSetup");
			this.rbContractSetup.Name = "rbContractSetup";
			this.rbContractSetup.TabStop = true;
			this.rbContractSetup.UseVisualStyleBackColor = true;
			this.rbContractSetup.CheckedChanged += new System.EventHandler(this.rbContractSetup_CheckedChanged);
			// 
			// rbCustom
			// 
			resources.ApplyResources(this.rbCustom, "rbCustom");
			this.rbCustom.Name = "rbCustom";
			this.rbCustom.TabStop = true;
			this.rbCustom.UseVisualStyleBackColor = true;
			this.rbCustom.CheckedChanged += new System.EventHandler(this.rbCustom_CheckedChanged);
			// 
			// dtpStart
			// 
			resources.ApplyResources(this.dtpStart, "dtpStart");
			this.dtpStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpStart.Name = "dtpStart";
			this.dtpStart.ShowUpDown = true;
			this.dtpStart.ValueChanged += new System.EventHandler(this.dtpStart_ValueChanged);
			// 
			// dtpStop
			// 
			resources.ApplyResources(this.dtpStop, "dtpStop");
			this.dtpStop.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpStop.Name = "dtpStop";
			this.dtpStop.ShowUpDown = true;
			this.dtpStop.ValueChanged += new System.EventHandler(this.dtpStop_ValueChanged);
			// 
			// SessionTimeControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.dtpStop);
			this.Controls.Add(this.dtpStart);
			this.Controls.Add(this.rbCustom);
			this.Controls.Add(this.rbContractSetup);
			this.Controls.Add(this.rb24hours);
			this.Name = "SessionTimeControl";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		private RadioButton rb24hours;
		private RadioButton rbContractSetup;
		private RadioButton rbCustom;
		private DateTimePicker dtpStart;
		private DateTimePicker dtpStop;
		#endregion
	}
}
