/*
 * Runs a stepped auto-liquidation simulation over the daily loss rules passed into the dialog and
 * shows each run where liquidation triggers. Parameters are edited in place in ParamListView: the
 * show-editor handler copies the selected Start, End or Step value into a text box, and the
 * hide-editor handler parses it back. The Run button starts a new AutoLiqTestSuite or stops the
 * current one. The suite's Stepped, Triggered and Finished events then drive the progress bar,
 * fill the results list and restore the controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BRIRETO.WinForms;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit
{
    public class AutoLiquidationTestForm : DialogBase
    {
        #region Fields

        /// <summary>
        /// Handed unchanged to every test suite the form creates.
        /// </summary>
        private readonly IEnumerable<DailyLossRule> _rules;

        /// <summary>
        /// Null until the first run, and its Running flag decides whether the Run button starts or
        /// stops.
        /// </summary>
        private AutoLiqTestSuite _testSuite;

        #endregion

        #region Construction

        public AutoLiquidationTestForm(IEnumerable<DailyLossRule> rules)
        {
            InitializeComponent();

            _rules = rules;
        }

        #endregion

        #region Methods

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Editors are bound only at runtime. Columns 1 to 3 map to the same text boxes that
            // the show and hide handlers read and write.
            if (!DesignMode)
            {
                ParamListView.ClearEditors();
                ParamListView.AssignEditor(1, txtStart);
                ParamListView.AssignEditor(2, txtEnd);
                ParamListView.AssignEditor(3, txtStep);
            }
        }

        #endregion

        #region Event Handlers

        private void btnRun_Click(object sender, EventArgs e)
        {
            // A finished suite is replaced, never restarted, so each run starts with fresh state.
            if (_testSuite == null || !_testSuite.Running)
            {
                _testSuite = new AutoLiqTestSuite(ParamListView.List, _rules);

                progressBar.Value = progressBar.Minimum;
                // Each Stepped event adds one to the bar, so Steps events fill it exactly.
                progressBar.Maximum = _testSuite.Steps;
                progressBar.Visible = true;

                btnRun.Text = "Stop";
                ParamListView.Enabled = false;

                // Handlers are attached before Run so no early event is missed. They are detached
                // in TestSuite_Finished so a replaced suite can no longer reach the form.
                _testSuite.Stepped += TestSuite_Stepped;
                _testSuite.Finished += TestSuite_Finished;
                _testSuite.Triggered += TestSuite_Triggered;

                ResultListView.List.Clear();
                // Result columns come from the suite and are rebuilt on every run.
                ResultListView.CreateColumns(_testSuite);

                _testSuite.Run();
            }
            else
            {
                // Controls are reset only in TestSuite_Finished, not here.
                _testSuite.Stop();
            }
        }

        private void TestSuite_Triggered(AutoLiqTestSuite a, AutoLiqResult resultEntry)
        {
            ResultListView.List.Add(resultEntry);
        }

        private void TestSuite_Finished(object sender, EventArgs e)
        {
            btnRun.Text = "Run";
            ParamListView.Enabled = true;
            progressBar.Visible = false;

            _testSuite.Stepped -= TestSuite_Stepped;
            _testSuite.Finished -= TestSuite_Finished;
            _testSuite.Triggered -= TestSuite_Triggered;

            // Index 1 is tpResults, the second page added to tabControl.
            tabControl.SelectedIndex = 1;
        }

        private void TestSuite_Stepped(object sender, EventArgs e)
        {
            // Any exception from the increment, such as Value going past Maximum, is ignored.
            try { progressBar.Value++; } catch { }
        }

        private void ParamListView_OnShowEditor(ListViewItem listItem, int subItemIndex, Control editor, ref bool showEditor, ref bool useTextFromSubItem)
        {
            // Returns early for an item with no matching entry in the backing list, leaving the
            // editor text unchanged.
            if (
                listItem == null ||
                listItem.Index < 0 ||
                listItem.Index >= ParamListView.List.Count)
                return;

            var param = ParamListView.List[listItem.Index];

            switch (subItemIndex)
            {
                case 1:
                    txtStart.Text = param.Start.ToString();
                    break;
                case 2:
                    txtEnd.Text = param.End.ToString();
                    break;
                case 3:
                    txtStep.Text = param.Step.ToString();
                    break;
            }
        }

        private void ParamListView_OnHideEditor(ListViewItem listItem, int subItemIndex, Control editor)
        {
            if (
                listItem == null ||
                listItem.Index < 0 ||
                listItem.Index >= ParamListView.List.Count)
                return;

            var param = ParamListView.List[listItem.Index];

            switch (subItemIndex)
            {
                case 1:
                    // Text that does not parse is stored as 0, so clearing Start sets it to 0.
                    param.Start = ParseDouble(txtStart.Text);
                    break;
                case 2:
                    param.End = ParseDouble(txtEnd.Text);
                    break;
                case 3:
                    param.Step = ParseDouble(txtStep.Text);
                    break;
            }
        }

        private double ParseDouble(string stringDouble)
        {
            // ParseDouble returns an optional value, and IfNone supplies 0 when parsing fails.
            return stringDouble.ParseDouble().IfNone(0);
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && _testSuite != null)
            {
                _testSuite.Stepped -= TestSuite_Stepped;
                _testSuite.Finished -= TestSuite_Finished;
                _testSuite.Triggered -= TestSuite_Triggered;
                if (_testSuite.Running)
                    _testSuite.Stop();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region InitializeComponent

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoLiquidationTestForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnRun = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tpParams = new System.Windows.Forms.TabPage();
            this.txtStep = new System.Windows.Forms.TextBox();
            this.txtEnd = new System.Windows.Forms.TextBox();
            this.txtStart = new System.Windows.Forms.TextBox();
            this.ParamListView = new AutoLiqTestParamsListView();
            this.tpResults = new System.Windows.Forms.TabPage();
            this.ResultListView = new AutoLiqTestResultsListView();
            this.panel1.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tpParams.SuspendLayout();
            this.tpResults.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.progressBar);
            this.panel1.Controls.Add(this.btnClose);
            this.panel1.Controls.Add(this.btnRun);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // btnRun
            // 
            resources.ApplyResources(this.btnRun, "btnRun");
            this.btnRun.Name = "btnRun";
            this.btnRun.UseVisualStyleBackColor = true;
            this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tpParams);
            this.tabControl.Controls.Add(this.tpResults);
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // tpParams
            // 
            this.tpParams.Controls.Add(this.txtStep);
            this.tpParams.Controls.Add(this.txtEnd);
            this.tpParams.Controls.Add(this.txtStart);
            this.tpParams.Controls.Add(this.ParamListView);
            resources.ApplyResources(this.tpParams, "tpParams");
            this.tpParams.Name = "tpParams";
            this.tpParams.UseVisualStyleBackColor = true;
            // 
            // txtStep
            // 
            resources.ApplyResources(this.txtStep, "txtStep");
            this.txtStep.Name = "txtStep";
            // 
            // txtEnd
            // 
            resources.ApplyResources(this.txtEnd, "txtEnd");
            this.txtEnd.Name = "txtEnd";
            // 
            // txtStart
            // 
            resources.ApplyResources(this.txtStart, "txtStart");
            this.txtStart.Name = "txtStart";
            // 
            // ParamListView
            // 
            this.ParamListView.AllowColumnReorder = true;
            this.ParamListView.CheckBoxes = true;
            this.ParamListView.CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
            resources.ApplyResources(this.ParamListView, "ParamListView");
            this.ParamListView.FullRowSelect = true;
            this.ParamListView.Name = "ParamListView";
            this.ParamListView.SelectedObject = null;
            this.ParamListView.SortColumn = "AutoLiqParam";
            this.ParamListView.SortReverse = false;
            this.ParamListView.UseCompatibleStateImageBehavior = false;
            this.ParamListView.View = System.Windows.Forms.View.Details;
            this.ParamListView.VirtualMode = true;
            this.ParamListView.EditorShown += new BRIRETO.WinForms.ExtListView.EditableListView<AutoLiqParam, AutoLiqParamExtList>.OnShowEditorEvent(this.ParamListView_OnShowEditor);
            this.ParamListView.EditorHidden += new BRIRETO.WinForms.ExtListView.EditableListView<AutoLiqParam, AutoLiqParamExtList>.OnHideEditorEvent(this.ParamListView_OnHideEditor);
            // 
            // tpResults
            // 
            this.tpResults.Controls.Add(this.ResultListView);
            resources.ApplyResources(this.tpResults, "tpResults");
            this.tpResults.Name = "tpResults";
            this.tpResults.UseVisualStyleBackColor = true;
            // 
            // ResultListView
            // 
            this.ResultListView.AllowColumnReorder = true;
            this.ResultListView.CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
            resources.ApplyResources(this.ResultListView, "ResultListView");
            this.ResultListView.FullRowSelect = true;
            this.ResultListView.Name = "ResultListView";
            this.ResultListView.SelectedObject = null;
            this.ResultListView.SortColumn = "AutoLiqResult";
            this.ResultListView.SortReverse = false;
            this.ResultListView.UseCompatibleStateImageBehavior = false;
            this.ResultListView.View = System.Windows.Forms.View.Details;
            this.ResultListView.VirtualMode = true;
            // 
            // AutoLiquidationTestForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.panel1);
            this.Name = "AutoLiquidationTestForm";
            this.panel1.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tpParams.ResumeLayout(false);
            this.tpParams.PerformLayout();
            this.tpResults.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tpParams;
        private System.Windows.Forms.TabPage tpResults;
        private AutoLiqTestParamsListView ParamListView;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnRun;
        private System.Windows.Forms.ProgressBar progressBar;
        private AutoLiqTestResultsListView ResultListView;
        private System.Windows.Forms.TextBox txtStart;
        private System.Windows.Forms.TextBox txtStep;
        private System.Windows.Forms.TextBox txtEnd;

        #endregion
    }
}
