/*
 * A modal OK/Cancel dialog that hosts the Scheduler control for editing a Schedule. GetSchedule
 * loads the given schedule into the control and shows the dialog, then reads the edited schedule
 * back only when the user confirms. The dialog is disposed before the result is returned.
 */
using BRIRETO.Clients.WinForms.Controls.Scheduler;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Classes;

namespace BRIRETO.Clients.MarketReplay.UI
{
    /// <summary>
    /// UI dialog for BRIRETO.Clients.WinForms.Controls.Scheduler.Scheduler UI control 
    /// </summary>
    public class Scheduler : BRIRETO.WinForms.Dialogs.OkCancelDialogBase
    {
        private IContainer components;
        private BRIRETO.Clients.WinForms.Controls.Scheduler.Scheduler schedulerControl;

        public Scheduler()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Show a dialog and returns a result schedule
        /// </summary>
        /// <returns>The edited schedule if the DialogResult was DialogResult.OK; otherwise null</returns>
        public static Schedule GetSchedule(Schedule schedule)
        {
            using (var form = new Scheduler())
            {
                form.schedulerControl.SetSchedule(schedule);
                // The schedule is read from the control before the using block disposes the form,
                // and a cancelled dialog returns null.
                return form.ShowDialog() == DialogResult.OK ? form.schedulerControl.GetSchedule() : null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.schedulerControl = new BRIRETO.Clients.WinForms.Controls.Scheduler.Scheduler();
            this.SuspendLayout();
            //
            // btOk
            //
            this.btOk.Location = new Point(103, 295);
            //
            // btCancel
            //
            this.btCancel.Location = new Point(184, 295);
            //
            // schedulerControl
            //
            this.schedulerControl.AutoSize = true;
            this.schedulerControl.Caption = "";
            this.schedulerControl.InitialScheduleKind = ScheduleKind.Daily;
            this.schedulerControl.Location = new Point(12, 12);
            this.schedulerControl.Name = "schedulerControl";
            this.schedulerControl.ShowStopTime = true;
            this.schedulerControl.Size = new Size(339, 272);
            this.schedulerControl.TabIndex = 1;
            //
            // Scheduler
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(362, 330);
            this.Controls.Add(this.schedulerControl);
            this.Name = "Scheduler";
            this.Text = "Scheduler";
            this.Controls.SetChildIndex(this.btOk, 0);
            this.Controls.SetChildIndex(this.btCancel, 0);
            this.Controls.SetChildIndex(this.schedulerControl, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
