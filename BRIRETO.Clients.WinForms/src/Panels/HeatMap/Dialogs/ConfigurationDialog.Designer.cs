using BRIRETO.WinForms.Controls;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using Behaviors = BRIRETO.Clients.WinForms.Panels.HeatMap.State.Behaviors;

namespace BRIRETO.Clients.WinForms.Panels.HeatMap.Dialogs
{
    partial class ConfigurationDialog
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel btnPanel;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;

        private System.Windows.Forms.GroupBox gbVolatile;
        private System.Windows.Forms.CheckBox cbSameAsPositive;
        private System.Windows.Forms.NumericUpDown nudBlinkInterval;
        private ColorCombo ccNegativeTrend;
        private ColorCombo ccPositiveTrend;
        private System.Windows.Forms.Label lblBlinkInterval;
        private System.Windows.Forms.Label lblNegativeTrend;
        private System.Windows.Forms.Label lblPositiveTrend;
        private System.Windows.Forms.Button btnDefault;

        private System.Windows.Forms.GroupBox gbView;
        private System.Windows.Forms.CheckBox cbMirrorView;
        private System.Windows.Forms.Label lblViewOrientation;
        private OrientationComboBox cbViewOrientation;
        private System.Windows.Forms.Label lblUnits;
        private System.Windows.Forms.Label lblVolatilityStateBehaviorType;
        private VolatilityStateBehaviorTypeComboBox cbVolatilityStateBehaviorType;
        private System.Windows.Forms.Button btnResetBehaviorState;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationDialog));
            this.btnPanel = new System.Windows.Forms.Panel();
            this.btnDefault = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.gbVolatile = new System.Windows.Forms.GroupBox();
            this.btnResetBehaviorState = new System.Windows.Forms.Button();
            this.cbVolatilityStateBehaviorType = new VolatilityStateBehaviorTypeComboBox();
            this.lblVolatilityStateBehaviorType = new System.Windows.Forms.Label();
            this.lblUnits = new System.Windows.Forms.Label();
            this.ccNegativeTrend = new ColorCombo();
            this.cbSameAsPositive = new System.Windows.Forms.CheckBox();
            this.nudBlinkInterval = new System.Windows.Forms.NumericUpDown();
            this.ccPositiveTrend = new ColorCombo();
            this.lblBlinkInterval = new System.Windows.Forms.Label();
            this.lblNegativeTrend = new System.Windows.Forms.Label();
            this.lblPositiveTrend = new System.Windows.Forms.Label();
            this.gbView = new System.Windows.Forms.GroupBox();
            this.cbViewOrientation = new OrientationComboBox();
            this.cbMirrorView = new System.Windows.Forms.CheckBox();
            this.lblViewOrientation = new System.Windows.Forms.Label();
            this.btnPanel.SuspendLayout();
            this.gbVolatile.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBlinkInterval)).BeginInit();
            this.gbView.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnPanel
            // 
            this.btnPanel.Controls.Add(this.btnDefault);
            this.btnPanel.Controls.Add(this.btnCancel);
            this.btnPanel.Controls.Add(this.btnOK);
            resources.ApplyResources(this.btnPanel, "btnPanel");
            this.btnPanel.Name = "btnPanel";
            // 
            // btnDefault
            // 
            resources.ApplyResources(this.btnDefault, "btnDefault");
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.UseVisualStyleBackColor = true;
            this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // gbVolatile
            // 
            this.gbVolatile.Controls.Add(this.btnResetBehaviorState);
            this.gbVolatile.Controls.Add(this.cbVolatilityStateBehaviorType);
            this.gbVolatile.Controls.Add(this.lblVolatilityStateBehaviorType);
            this.gbVolatile.Controls.Add(this.lblUnits);
            this.gbVolatile.Controls.Add(this.ccNegativeTrend);
            this.gbVolatile.Controls.Add(this.cbSameAsPositive);
            this.gbVolatile.Controls.Add(this.nudBlinkInterval);
            this.gbVolatile.Controls.Add(this.ccPositiveTrend);
            this.gbVolatile.Controls.Add(this.lblBlinkInterval);
            this.gbVolatile.Controls.Add(this.lblNegativeTrend);
            this.gbVolatile.Controls.Add(this.lblPositiveTrend);
            resources.ApplyResources(this.gbVolatile, "gbVolatile");
            this.gbVolatile.Name = "gbVolatile";
            this.gbVolatile.TabStop = false;
            // 
            // btnResetBehaviorState
            // 
            resources.ApplyResources(this.btnResetBehaviorState, "btnResetBehaviorState");
            this.btnResetBehaviorState.Name = "btnResetBehaviorState";
            this.btnResetBehaviorState.UseVisualStyleBackColor = true;
            this.btnResetBehaviorState.Click += new System.EventHandler(this.btnResetBehaviorState_Click);
            // 
            // cbVolatilityStateBehaviorType
            // 
            this.cbVolatilityStateBehaviorType.AlwaysShowItemsToolTip = false;
            this.cbVolatilityStateBehaviorType.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbVolatilityStateBehaviorType.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cbVolatilityStateBehaviorType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbVolatilityStateBehaviorType.DropDownHeight = 150;
            this.cbVolatilityStateBehaviorType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbVolatilityStateBehaviorType.FormattingEnabled = true;
            resources.ApplyResources(this.cbVolatilityStateBehaviorType, "cbVolatilityStateBehaviorType");
            this.cbVolatilityStateBehaviorType.Name = "cbVolatilityStateBehaviorType";
            this.cbVolatilityStateBehaviorType.SelectedValue = Behaviors.AlertStateBehaviorType.NoAction;
            this.cbVolatilityStateBehaviorType.ShowItemsToolTip = false;
            this.cbVolatilityStateBehaviorType.SelectedIndexChanged += new System.EventHandler(this.cbVolatilityStateBehaviorType_SelectedIndexChanged);
            // 
            // lblVolatilityStateBehaviorType
            // 
            resources.ApplyResources(this.lblVolatilityStateBehaviorType, "lblVolatilityStateBehaviorType");
            this.lblVolatilityStateBehaviorType.Name = "lblVolatilityStateBehaviorType";
            // 
            // lblUnits
            // 
            resources.ApplyResources(this.lblUnits, "lblUnits");
            this.lblUnits.Name = "lblUnits";
            // 
            // ccNegativeTrend
            // 
            this.ccNegativeTrend.Color = System.Drawing.Color.Empty;
            this.ccNegativeTrend.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.ccNegativeTrend.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ccNegativeTrend.FormattingEnabled = true;
            resources.ApplyResources(this.ccNegativeTrend, "ccNegativeTrend");
            this.ccNegativeTrend.Name = "ccNegativeTrend";
            // 
            // cbSameAsPositive
            // 
            resources.ApplyResources(this.cbSameAsPositive, "cbSameAsPositive");
            this.cbSameAsPositive.Name = "cbSameAsPositive";
            this.cbSameAsPositive.UseVisualStyleBackColor = true;
            this.cbSameAsPositive.CheckedChanged += new System.EventHandler(this.cbSameAsPositive_CheckedChanged);
            // 
            // nudBlinkInterval
            // 
            resources.ApplyResources(this.nudBlinkInterval, "nudBlinkInterval");
            this.nudBlinkInterval.Name = "nudBlinkInterval";
            // 
            // ccPositiveTrend
            // 
            this.ccPositiveTrend.Color = System.Drawing.Color.Empty;
            this.ccPositiveTrend.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.ccPositiveTrend.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ccPositiveTrend.FormattingEnabled = true;
            resources.ApplyResources(this.ccPositiveTrend, "ccPositiveTrend");
            this.ccPositiveTrend.Name = "ccPositiveTrend";
            // 
            // lblBlinkInterval
            // 
            resources.ApplyResources(this.lblBlinkInterval, "lblBlinkInterval");
            this.lblBlinkInterval.Name = "lblBlinkInterval";
            // 
            // lblNegativeTrend
            // 
            resources.ApplyResources(this.lblNegativeTrend, "lblNegativeTrend");
            this.lblNegativeTrend.Name = "lblNegativeTrend";
            // 
            // lblPositiveTrend
            // 
            resources.ApplyResources(this.lblPositiveTrend, "lblPositiveTrend");
            this.lblPositiveTrend.Name = "lblPositiveTrend";
            // 
            // gbView
            // 
            this.gbView.Controls.Add(this.cbViewOrientation);
            this.gbView.Controls.Add(this.cbMirrorView);
            this.gbView.Controls.Add(this.lblViewOrientation);
            resources.ApplyResources(this.gbView, "gbView");
            this.gbView.Name = "gbView";
            this.gbView.TabStop = false;
            // 
            // cbViewOrientation
            // 
            this.cbViewOrientation.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbViewOrientation.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cbViewOrientation.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbViewOrientation.DropDownHeight = 150;
            this.cbViewOrientation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbViewOrientation.FormattingEnabled = true;
            resources.ApplyResources(this.cbViewOrientation, "cbViewOrientation");
            this.cbViewOrientation.Name = "cbViewOrientation";
            this.cbViewOrientation.SelectedValue = System.Windows.Forms.Orientation.Horizontal;
            // 
            // cbMirrorView
            // 
            resources.ApplyResources(this.cbMirrorView, "cbMirrorView");
            this.cbMirrorView.Name = "cbMirrorView";
            this.cbMirrorView.UseVisualStyleBackColor = true;
            // 
            // lblViewOrientation
            // 
            resources.ApplyResources(this.lblViewOrientation, "lblViewOrientation");
            this.lblViewOrientation.Name = "lblViewOrientation";
            // 
            // ConfigurationDialog
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.gbVolatile);
            this.Controls.Add(this.gbView);
            this.Controls.Add(this.btnPanel);
            this.HelpButton = true;
            this.Name = "ConfigurationDialog";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ConfigurationDialog_HelpRequested);
            this.btnPanel.ResumeLayout(false);
            this.gbVolatile.ResumeLayout(false);
            this.gbVolatile.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBlinkInterval)).EndInit();
            this.gbView.ResumeLayout(false);
            this.gbView.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
