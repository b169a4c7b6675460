using BRIRETO.Clients.Charts.Dialogs;
using BRIRETO.Clients.Charts.Utils;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BRIRETO.Utils;
using ListControlConvertEventArgs = System.Windows.Forms.ListControlConvertEventArgs;
using ListControlConvertEventHandler = System.Windows.Forms.ListControlConvertEventHandler;

namespace BRIRETO.Clients.Charts.Controls
{
    public class TimeframeControl : UserControl
    {
        Timeframe _subTimeframe;
        private bool _hideSessionBoundsCheckbox;

        private IContainer components = null;
        private Label lblPips;
        private NumericUpDown nudPips;
        private RadioButton rbRangeBar;
        private Label lblContract;
        private NumericUpDown nudContracts;
        private RadioButton rbVolumeBar;
        private Label lblTicks;
        private NumericUpDown nudTicks;
        private RadioButton rbTickBar;
        private NumericUpDown nudMins;
        private RadioButton rbBar;
        private ComboBox cmbTimeUnit;
        private Label lblMomentumPips;
        private NumericUpDown nudMomentumPips;
        private RadioButton rbMomentumBars;
        private CheckBox chkIgnoreSessionBoundaries;
        private Label lLinesToBreak;
        private NumericUpDown nudLineBreaks;
        private RadioButton rbNLineBreak;
        private Button bCustom;
        private Label lNLineBreakSubTimeframe;
        private Panel pNLineBreak;

        public TimeframeControl()
        {
            InitializeComponent();

            cmbTimeUnit.Items.Add(BarUnit.SecondBar);
            cmbTimeUnit.Items.Add(BarUnit.Minutes);
            cmbTimeUnit.Items.Add(BarUnit.Hours);
            cmbTimeUnit.Items.Add(BarUnit.Days);
            cmbTimeUnit.Items.Add(BarUnit.WeeklyBar);
            cmbTimeUnit.Items.Add(BarUnit.MonthlyBar);
            cmbTimeUnit.Format += cmbTimeUnit_Format;
        }

        void cmbTimeUnit_Format(object sender, ListControlConvertEventArgs e)
        {
            BarUnit u = (BarUnit)e.ListItem;
            e.Value = Timeframe.UnitAlias(u, (int)nudMins.Value);
        }

        public bool HideSessionBoundsCheckbox
        {
            get { return _hideSessionBoundsCheckbox; }
            set
            {
                _hideSessionBoundsCheckbox = value;
                chkIgnoreSessionBoundaries.Visible = !_hideSessionBoundsCheckbox;
            }
        }

        public void Uncheck()
        {
            rbBar.Checked = false;
            rbTickBar.Checked = false;
            rbVolumeBar.Checked = false;
            rbRangeBar.Checked = false;
            rbMomentumBars.Checked = false;
            rbNLineBreak.Checked = false;
        }

        public Timeframe Timeframe
        {
            get
            {
                if (rbBar.Checked)
                    return new Timeframe((BarUnit)cmbTimeUnit.SelectedItem, (int)nudMins.Value);
                else if (rbTickBar.Checked)
                    return new Timeframe(false, (int)nudTicks.Value);
                else if (rbVolumeBar.Checked)
                    return new Timeframe(true, (int)nudContracts.Value)
                    {
                      IgnoreSessionBoundaries = IsIgnoreSessionBoundaries
                    };
                else if (rbRangeBar.Checked)
                    return new Timeframe(BarUnit.Range, (int)nudPips.Value)
                    {
                      IgnoreSessionBoundaries = IsIgnoreSessionBoundaries
                    };
                else if (rbMomentumBars.Checked)
                    return new Timeframe(BarUnit.Momentum, (int)nudMomentumPips.Value)
                    {
                      IgnoreSessionBoundaries = IsIgnoreSessionBoundaries
                    };
                else if (rbNLineBreak.Checked)
                    return new Timeframe(BarUnit.NLineBreakBar, (int)nudLineBreaks.Value)
                    {
                        SubTimeframe = new DependentTimeframe(SubTimeframe)
                    };
                else
                    return new Timeframe();
            }
            set
            {
                switch (value.Unit)
                {
                    case BarUnit.Ticks:
                        if (value.IsVolumeBased)
                        {
                            rbVolumeBar.Checked = true;
                            nudContracts.Value = Math.Max(nudContracts.Minimum, value.Size);
                            chkIgnoreSessionBoundaries.Checked = value.IgnoreSessionBoundaries;
                        }
                        else
                        {
                            rbTickBar.Checked = true;
                            nudTicks.Value = Math.Max(nudTicks.Minimum, value.Size);
                        }
                        break;
                    case BarUnit.Range:
                        rbRangeBar.Checked = true;
                        nudPips.Value = Math.Max(nudPips.Minimum, value.Size);
                        chkIgnoreSessionBoundaries.Checked = value.IgnoreSessionBoundaries;
                        break;
                    case BarUnit.Momentum:
                        rbMomentumBars.Checked = true;
                        nudMomentumPips.Value = Math.Max(nudMomentumPips.Minimum, value.Size);
                        chkIgnoreSessionBoundaries.Checked = value.IgnoreSessionBoundaries;
                        break;
                    case BarUnit.NLineBreakBar:
                        rbNLineBreak.Checked = true;
                        nudLineBreaks.Value = Math.Max(nudLineBreaks.Minimum, value.Size);
                        break;
                    default:
                        rbBar.Checked = true;
                        cmbTimeUnit.SelectedItem = value.Unit;
                        nudMins.Value = Math.Max(nudMins.Minimum, value.Size);
                        cmbTimeUnit_SelectedIndexChanged(null, null);
                        break;
                }
                RefreshUnits();
            }
        }

        bool IsIgnoreSessionBoundaries
        {
            get { return !HideSessionBoundsCheckbox && chkIgnoreSessionBoundaries.Checked; }
        }

        public Timeframe SubTimeframe
        {
            get { return _subTimeframe; }
            set {
                lNLineBreakSubTimeframe.Text = value.ToString();
                _subTimeframe = value;
            }
        }

        public bool VolumeEnabled
        {
            get { return rbVolumeBar.Enabled; }
            set
            {
                if (value != VolumeEnabled)
                {
                    rbVolumeBar.Enabled = nudContracts.Enabled = value;
                    if (value == false)
                    {
                        rbVolumeBar.Checked = false;
                    }
                }
            }
        }

        public event Action<bool> CheckedChanged;
        private void rbBar_CheckedChanged(object sender, EventArgs e)
        {
            nudMins.Enabled = cmbTimeUnit.Enabled = rbBar.Checked;
            nudTicks.Enabled = lblTicks.Enabled = rbTickBar.Checked;
            nudContracts.Enabled = lblContract.Enabled = rbVolumeBar.Checked;
            nudPips.Enabled = lblPips.Enabled = rbRangeBar.Checked;
            nudMomentumPips.Enabled = lblMomentumPips.Enabled = rbMomentumBars.Checked;
            pNLineBreak.Enabled = rbNLineBreak.Checked;
            chkIgnoreSessionBoundaries.Enabled = rbRangeBar.Checked || rbMomentumBars.Checked || rbVolumeBar.Checked;
            if (!chkIgnoreSessionBoundaries.Enabled)
                chkIgnoreSessionBoundaries.Checked = false;

            if (cmbTimeUnit.Enabled && cmbTimeUnit.SelectedIndex < 0)
            {
                cmbTimeUnit.SelectedItem = BarUnit.Minutes;
            }
            if (CheckedChanged != null)
                CheckedChanged(rbBar.Checked || rbTickBar.Checked || rbVolumeBar.Checked || rbRangeBar.Checked || rbMomentumBars.Checked || rbNLineBreak.Checked);
            RefreshUnits();
        }

        private void cmbTimeUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch ((BarUnit)cmbTimeUnit.SelectedItem)
            {
                case BarUnit.Days:
                case BarUnit.MonthlyBar:
                case BarUnit.WeeklyBar:
                    nudMins.Value = 1;
                    nudMins.Enabled = false;
                    break;
                default:
                    nudMins.Enabled = true;
                    break;
            }

            nudMins.Maximum = TimeframeConstraints.GetMax((BarUnit)cmbTimeUnit.SelectedItem, nudMins.Maximum);
        }

        private void nud_ValueChanged(object sender, EventArgs e)
        {
            RefreshUnits();
        }

        private void RefreshUnits()
        {
            if (rbBar.Checked)
            {
                cmbTimeUnit.FormattingEnabled = false;
                cmbTimeUnit.FormattingEnabled = true;
                return;
            }

            Control label = null;

            if (rbTickBar.Checked)
                label = lblTicks;
            else if (rbVolumeBar.Checked)
                label = lblContract;
            else if (rbRangeBar.Checked)
                label = lblPips;
            else if (rbNLineBreak.Checked)
                label = lLinesToBreak;
            else if (rbMomentumBars.Checked)
                label = lblMomentumPips;

            if (label != null)
            {
                string txt = Timeframe.ToString();
                var txts = txt.Split(new[] { ":" }, StringSplitOptions.None);
                if (txts.Length > 1)
                {
                    txt = txts[0];
                }
                txts = txt.Split(" ".ToCharArray());
                label.Text = (txts.Length > 1 ? txts[1] : txts[0]).ToLower();
            }
        }

        internal void DisableNLineBreak()
        {
            rbNLineBreak.Visible = false;
            pNLineBreak.Visible = false;
            chkIgnoreSessionBoundaries.Top = pNLineBreak.Top;
            HideSessionBoundsCheckbox = true;

        }

        private void bCustom_Click(object sender, EventArgs e)
        {
            var nLineTF = CustomTimeframeForm.Execute(SubTimeframe, VolumeEnabled,false);
            if (nLineTF != default(Timeframe))
            {
                SubTimeframe = nLineTF;
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TimeframeControl));
            this.lblPips = new Label();
            this.nudPips = new NumericUpDown();
            this.rbRangeBar = new RadioButton();
            this.lblContract = new Label();
            this.nudContracts = new NumericUpDown();
            this.rbVolumeBar = new RadioButton();
            this.lblTicks = new Label();
            this.nudTicks = new NumericUpDown();
            this.rbTickBar = new RadioButton();
            this.nudMins = new NumericUpDown();
            this.rbBar = new RadioButton();
            this.cmbTimeUnit = new ComboBox();
            this.lblMomentumPips = new Label();
            this.nudMomentumPips = new NumericUpDown();
            this.rbMomentumBars = new RadioButton();
            this.chkIgnoreSessionBoundaries = new CheckBox();
            this.lLinesToBreak = new Label();
            this.nudLineBreaks = new NumericUpDown();
            this.rbNLineBreak = new RadioButton();
            this.bCustom = new Button();
            this.lNLineBreakSubTimeframe = new Label();
            this.pNLineBreak = new Panel();
            ((ISupportInitialize)(this.nudPips)).BeginInit();
            ((ISupportInitialize)(this.nudContracts)).BeginInit();
            ((ISupportInitialize)(this.nudTicks)).BeginInit();
            ((ISupportInitialize)(this.nudMins)).BeginInit();
            ((ISupportInitialize)(this.nudMomentumPips)).BeginInit();
            ((ISupportInitialize)(this.nudLineBreaks)).BeginInit();
            this.pNLineBreak.SuspendLayout();
            this.SuspendLayout();
            resources.ApplyResources(this.lblPips, "lblPips");
            this.lblPips.Name = "lblPips";
            resources.ApplyResources(this.nudPips, "nudPips");
            this.nudPips.Maximum = new decimal(new int[] {
            100000000, 
            0, 
            0, 
            0});
            this.nudPips.Minimum = new decimal(new int[] {
            1, 
            0, 
            0, 
            0});
            this.nudPips.Name = "nudPips";
            this.nudPips.Value = new decimal(new int[] {
            1, 
            0, 
            0, 
            0});
            this.nudPips.ValueChanged += new EventHandler(this.nud_ValueChanged);
            resources.ApplyResources(this.rbRangeBar, "rbRangeBar");
            this.rbRangeBar.Name = "rbRangeBar";
            this.rbRangeBar.TabStop = true;
            this.rbRangeBar.UseVisualStyleBackColor = true;
            this.rbRangeBar.CheckedChanged += new EventHandler(this.rbBar_CheckedChanged);
            resources.ApplyResources(this.lblContract, "lblContract");
            this.lblContract.Name = "lblContract";
            resources.ApplyResources(this.nudContracts, "nudContracts");
            this.nudContracts.Maximum = new decimal(new int[] {
            100000000, 
            0, 
            0, 
            0});
            this.nudContracts.Minimum = new decimal(new int[] {
            1, 
            0, 
            0, 
            0});
            this.nudContracts.Name = "nudContracts";
            this.nudContracts.Value = new decimal(new int[] {
            1, 
            0, 
            0, 
            0});
            this.nudContracts.ValueChanged += new EventHandler(this.nud_ValueChanged);
            resources.ApplyResources(this.rbVolumeBar, "rbVolumeBar");
            this.rbVolumeBar.Name = "rbVolumeBar";
            this.rbVolumeBar.TabStop = true;
            this.rbVolumeBar.UseVisualStyleBackColor = true;
            this.rbVolumeBar.CheckedChanged += new EventHandler(this.rbBar_CheckedChanged);
            resources.ApplyResources(this.lblTicks, "lblTicks");
            this.lblTicks.Name = "lblTicks";
            resources.ApplyResources(this.nudTicks, "nudTicks");
            this.nudTicks.Maximum = new decimal(new int[] {
            10000000, 
            0, 
            0, 
            0});
            this.nudTicks.Minimum = new decimal(new int[] {
            1, 
            0, 
            0, 
            0});
            this.nudTicks.Name = "nudTicks";
            this.nudTicks.Value = new decimal(new int[] {
            2, 
            0, 
            0, 
            0});
            this.nudTicks.ValueChanged += new EventHandler(this.nud_ValueChanged);
            resources.ApplyResources(this.rbTickBar, "rbTickBar");
            this.rbTickBar.Name = "rbTickBar";
            this.rbTickBar.TabStop = true;
            this.rbTickBar.UseVisualStyleBackColor = true;
            this.rbTickBar.CheckedChanged += new EventHandler(this.rbBar_CheckedChanged);
            resources.ApplyResources(this.nudMins, "nudMins");
            this.nudMins.Maximum = new decimal(new int[] {
            1440, 
            0, 
            0, 
            0});
            this.nudMins.Minimum = new decimal(new int[] {
            1, 
            0, 
            0, 
            0});
            this.nudMins.Name = "nudMins";
            this.nudMins.Value = new decimal(new int[] {
            6, 
            0, 
            0, 
            0});
            this.nudMins.ValueChanged += new EventHandler(this.nud_ValueChanged);
            resources.ApplyResources(this.rbBar, "rbBar");
            this.rbBar.Name = "rbBar";
            this.rbBar.TabStop = true;
            this.rbBar.UseVisualStyleBackColor = true;
            this.rbBar.CheckedChanged += new EventHandler(this.rbBar_CheckedChanged);
            this.cmbTimeUnit.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbTimeUnit, "cmbTimeUnit");
            this.cmbTimeUnit.FormattingEnabled = true;
            this.cmbTimeUnit.Name = "cmbTimeUnit";
            this.cmbTimeUnit.SelectedIndexChanged += new EventHandler(this.cmbTimeUnit_SelectedIndexChanged);
            resources.ApplyResources(this.lblMomentumPips, "lblMomentumPips");
            this.lblMomentumPips.Name = "lblMomentumPips";
            resources.ApplyResources(this.nudMomentumPips, "nudMomentumPips");
            this.nudMomentumPips.Maximum = new decimal(new int[] {
            100000000, 
            0, 
            0, 
            0});
            this.nudMomentumPips.Minimum = new decimal(new int[] {
            1, 
            0, 
            0, 
            0});
            this.nudMomentumPips.Name = "nudMomentumPips";
            this.nudMomentumPips.Value = new decimal(new int[] {
            1, 
            0, 
            0, 
            0});
            this.nudMomentumPips.ValueChanged += new EventHandler(this.nud_ValueChanged);
            resources.ApplyResources(this.rbMomentumBars, "rbMomentumBars");
            this.rbMomentumBars.Name = "rbMomentumBars";
            this.rbMomentumBars.TabStop = true;
            this.rbMomentumBars.UseVisualStyleBackColor = true;
            this.rbMomentumBars.CheckedChanged += new EventHandler(this.rbBar_CheckedChanged);
            resources.ApplyResources(this.chkIgnoreSessionBoundaries, "chkIgnoreSessionBoundaries");
            this.chkIgnoreSessionBoundaries.Name = "chkIgnoreSessionBoundaries";
            this.chkIgnoreSessionBoundaries.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.lLinesToBreak, "lLinesToBreak");
            this.lLinesToBreak.Name = "lLinesToBreak";
            resources.ApplyResources(this.nudLineBreaks, "nudLineBreaks");
            this.nudLineBreaks.Maximum = new decimal(new int[] {
            1000, 
            0, 
            0, 
            0});
            this.nudLineBreaks.Minimum = new decimal(new int[] {
            1, 
            0, 
            0, 
            0});
            this.nudLineBreaks.Name = "nudLineBreaks";
            this.nudLineBreaks.Value = new decimal(new int[] {
            3, 
            0, 
            0, 
            0});
            this.nudLineBreaks.ValueChanged += new EventHandler(this.nud_ValueChanged);
            resources.ApplyResources(this.rbNLineBreak, "rbNLineBreak");
            this.rbNLineBreak.Name = "rbNLineBreak";
            this.rbNLineBreak.TabStop = true;
            this.rbNLineBreak.UseVisualStyleBackColor = true;
            this.rbNLineBreak.CheckedChanged += new EventHandler(this.rbBar_CheckedChanged);
            resources.ApplyResources(this.bCustom, "bCustom");
            this.bCustom.Name = "bCustom";
            this.bCustom.UseVisualStyleBackColor = true;
            this.bCustom.Click += new EventHandler(this.bCustom_Click);
            resources.ApplyResources(this.lNLineBreakSubTimeframe, "lNLineBreakSubTimeframe");
            this.lNLineBreakSubTimeframe.Name = "lNLineBreakSubTimeframe";
            this.pNLineBreak.Controls.Add(this.lNLineBreakSubTimeframe);
            this.pNLineBreak.Controls.Add(this.nudLineBreaks);
            this.pNLineBreak.Controls.Add(this.bCustom);
            this.pNLineBreak.Controls.Add(this.lLinesToBreak);
            resources.ApplyResources(this.pNLineBreak, "pNLineBreak");
            this.pNLineBreak.Name = "pNLineBreak";
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.rbNLineBreak);
            this.Controls.Add(this.pNLineBreak);
            this.Controls.Add(this.chkIgnoreSessionBoundaries);
            this.Controls.Add(this.lblMomentumPips);
            this.Controls.Add(this.nudMomentumPips);
            this.Controls.Add(this.rbMomentumBars);
            this.Controls.Add(this.cmbTimeUnit);
            this.Controls.Add(this.lblPips);
            this.Controls.Add(this.nudPips);
            this.Controls.Add(this.rbRangeBar);
            this.Controls.Add(this.lblContract);
            this.Controls.Add(this.nudContracts);
            this.Controls.Add(this.rbVolumeBar);
            this.Controls.Add(this.lblTicks);
            this.Controls.Add(this.nudTicks);
            this.Controls.Add(this.rbTickBar);
            this.Controls.Add(this.nudMins);
            this.Controls.Add(this.rbBar);
            this.Name = "TimeframeControl";
            ((ISupportInitialize)(this.nudPips)).EndInit();
            ((ISupportInitialize)(this.nudContracts)).EndInit();
            ((ISupportInitialize)(this.nudTicks)).EndInit();
            ((ISupportInitialize)(this.nudMins)).EndInit();
            ((ISupportInitialize)(this.nudMomentumPips)).EndInit();
            ((ISupportInitialize)(this.nudLineBreaks)).EndInit();
            this.pNLineBreak.ResumeLayout(false);
            this.pNLineBreak.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
