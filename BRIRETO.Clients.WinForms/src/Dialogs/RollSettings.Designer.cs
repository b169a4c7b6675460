using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Classes.Global;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    public class RollSettings : BRIRETO.WinForms.Dialogs.OkCancelDialogBase
            {
                #region Constructors

                /// <summary>
                /// Standard class constructor
                /// </summary>
                public RollSettings()
                {
                    InitializeComponent();
                }

                #endregion

                #region Public Static Methods

                /// <summary>
                /// Shows the modal dialog and returns the result
                /// </summary>
                public static bool Execute()
                {
                    using (RollSettings dlg = new RollSettings())
                    {
                        DialogResult result = dlg.ShowDialog();
                        return result == DialogResult.OK;
                    }
                }

                #endregion

                #region Элементы UI

                private System.ComponentModel.IContainer components = null;

                private void InitializeComponent()
                {
                    this.label1 = new System.Windows.Forms.Label();
                    this.chbRollShortOptions = new System.Windows.Forms.CheckBox();
                    this.edDays = new System.Windows.Forms.NumericUpDown();
                    ((System.ComponentModel.ISupportInitialize)(this.edDays)).BeginInit();
                    this.SuspendLayout();
                    // 
                    // btOk, btCancel (the base's buttons, placed for this size: under Mono they don't follow their anchors)
                    // 
                    this.btOk.Location = new System.Drawing.Point(52, 81);
                    this.btCancel.Location = new System.Drawing.Point(133, 81);
                    // 
                    // label1
                    // 
                    this.label1.AutoSize = true;
                    this.label1.Location = new System.Drawing.Point(14, 19);
                    this.label1.Name = "label1";
                    this.label1.Size = new System.Drawing.Size(86, 13);
                    this.label1.TabIndex = 2;
                    this.label1.Text = "Days to warning:";
                    // 
                    // chbRollShortOptions
                    // 
                    this.chbRollShortOptions.AutoSize = true;
                    this.chbRollShortOptions.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
                    this.chbRollShortOptions.Location = new System.Drawing.Point(13, 46);
                    this.chbRollShortOptions.Name = "chbRollShortOptions";
                    this.chbRollShortOptions.Size = new System.Drawing.Size(173, 17);
                    this.chbRollShortOptions.TabIndex = 3;
                    this.chbRollShortOptions.Text = "Do not offer to roll short options";
                    this.chbRollShortOptions.UseVisualStyleBackColor = true;
                    // 
                    // edDays
                    // 
                    this.edDays.Location = new System.Drawing.Point(146, 17);
                    this.edDays.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
                    this.edDays.Name = "edDays";
                    this.edDays.Size = new System.Drawing.Size(42, 20);
                    this.edDays.TabIndex = 4;
                    // 
                    // RollSettings
                    // 
                    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                    this.ClientSize = new System.Drawing.Size(220, 112);
                    this.Controls.Add(this.edDays);
                    this.Controls.Add(this.label1);
                    this.Controls.Add(this.chbRollShortOptions);
                    this.Name = "RollSettings";
                    this.Text = "Roll Settings";
                    this.Controls.SetChildIndex(this.chbRollShortOptions, 0);
                    this.Controls.SetChildIndex(this.label1, 0);
                    this.Controls.SetChildIndex(this.edDays, 0);
                    ((System.ComponentModel.ISupportInitialize)(this.edDays)).EndInit();
                    this.ResumeLayout(false);
                    this.PerformLayout();

                }

                private System.Windows.Forms.Label label1;
                private System.Windows.Forms.CheckBox chbRollShortOptions;
                private System.Windows.Forms.NumericUpDown edDays;

                #endregion

                #region Overrides to Form Methods

                /// <summary>
                /// Handles the OnLoad event
                /// </summary>
                protected override void OnLoad(EventArgs e)
                {
                    base.OnLoad(e);
                    this.edDays.Value = Clients.WinForms.Classes.Global.Global.GlobalConfig.RollWarningDays;
                    this.chbRollShortOptions.Checked =
                        !Clients.WinForms.Classes.Global.Global.GlobalConfig.OfferRollShortOptions;
            }

                /// <summary>
                /// Handles the OnClosing event by saving the control settings to the global configuration.
                /// </summary>
                protected override void OnClosing(CancelEventArgs e)
                {
                    base.OnClosing(e);
                    if (this.DialogResult == DialogResult.OK)
                    {
                        Clients.WinForms.Classes.Global.Global.GlobalConfig.RollWarningDays = (int)this.edDays.Value;
                        Clients.WinForms.Classes.Global.Global.GlobalConfig.OfferRollShortOptions =
                            !this.chbRollShortOptions.Checked;
                    }
                }

                /// <summary>
                /// Handles the Dispose event by cleaning up unmanaged resources
                /// </summary>
                protected override  void Dispose(bool disposing)
                {
                    if (disposing && (components != null))
                    {
                        components.Dispose();
                    }
                    base.Dispose(disposing);
                }

                #endregion
            }
}
