/*
 * Shows a captured order and its signal, and lets the user pick the named order-type mapping used
 * for that signal. The selection is read from and written back to the extended map line for the
 * message's workspace, symbol and interval. Confirm is the entry point: it builds the form, shows
 * it modally and reports whether the resolved mapping changed during the dialog. When extended
 * mapping is off, Confirm asks a plain yes/no/cancel question instead. Execute, Review and Cancel
 * close the dialog as No, Yes and Cancel.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.Clients.AutoX.Maps.Extended;
using BRIRETO.Clients.AutoX.Maps.Order;

namespace BRIRETO.Clients.AutoX.TS
{
    public class ManualOrderConfirmationForm : DialogBase
    {
        private readonly TSMessage _message;
        /// <summary>
        /// Null when no extended map line matches the message; in that case the mapping combo and
        /// the default checkbox stay disabled and nothing is saved.
        /// </summary>
        private readonly ExtendedMapLine _extendedMapLine;

        private System.ComponentModel.IContainer components;
        private Label label1;
        private Label label2;
        private Label lblOrder;
        private Label lblSignal;
        private Label label4;
        private Button btnExecute;
        private Button btnReview;
        private Button btnCancel;
        private Label label3;
        private ComboBox cmbMapping;
        private CheckBox chkDefault;
        private Button btnEditMapping;

        public ManualOrderConfirmationForm(TSMessage message)
        {
            InitializeComponent();

            lblOrder.Text = message.TSOrder;
            lblSignal.Text = message.Signal;

            _extendedMapLine = CaptureManager.Instance.Config.ExtendedMap.Find(message.Workspace, message.Symbol, message.Interval, false);
            _message = message;

            chkDefault.Enabled = cmbMapping.Enabled = _extendedMapLine != null;

            ExtendedMappingForm.FillOrderTypeMappings(CaptureManager.Instance.Config.OrderMap.List, cmbMapping);
            // The preselected item is the signal's own mapping, falling back to the line's
            // default. The box is checked only when that choice equals the default, so a signal
            // with no own mapping starts checked.
            if (_extendedMapLine != null)
            {
                var selection = _extendedMapLine.FindSignalOrderMap(message.Signal);
                if (string.IsNullOrEmpty(selection)) selection = _extendedMapLine.DefaultSignalOrderMap;
                if (selection != null) cmbMapping.SelectedItem = selection;
                chkDefault.Checked = _extendedMapLine.DefaultSignalOrderMap == selection;
            }
        }

        private TSConfig Config => CaptureManager.Instance.Config;

        /// <summary>
        /// Looks up the selected name in the order map and returns the found mapping's text, or the
        /// bare name when no mapping is found. It returns an empty string when nothing is selected.
        /// </summary>
        private string TypeSideMapping
        {
            get
            {
                var mapping = cmbMapping.SelectedItem?.ToString() ?? string.Empty;
                if (mapping != null)
                {
                    var s = CaptureManager.Instance.Config.OrderMap[mapping];
                    if (s != null) mapping = s.ToString();
                }
                return mapping;
            }
        }

        /// <summary>
        /// The resolved mapping is read before and after the dialog, so a different selection or an
        /// edited mapping sets recreateDraft. On the fallback path recreateDraft keeps its incoming
        /// value.
        /// </summary>
        public static DialogResult Confirm(TSMessage message, ref bool recreateDraft)
        {
            if (CaptureManager.Instance.Config.UseExtendedMap)
            {
                using (var c = new ManualOrderConfirmationForm(message))
                {
                    var orgTypeSide = c.TypeSideMapping;
                    var result = c.ShowDialog();
                    var newTypeSide = c.TypeSideMapping;

                    recreateDraft = newTypeSide != orgTypeSide;
                    return result;
                }
            }
            return MessageBox.Show("Do you want to review captured order("+message.TSOrder+"; "+message.Signal+")?", "AutoX Order", MessageBoxButtons.YesNoCancel);
        }

        /// <summary>
        /// Saves the choice in memory on the extended map line. With Default checked, the signal's
        /// own entry is removed and the choice becomes the line default. Otherwise an existing
        /// entry is overwritten. A new entry is added only when the choice differs from the
        /// default; for example, choosing "Standard" when the default is already "Standard" adds
        /// nothing.
        /// </summary>
        private void btnExecute_Click(object sender, EventArgs e)
        {
            if (_extendedMapLine != null && cmbMapping.SelectedItem != null)
            {
                var mapping = cmbMapping.SelectedItem.ToString();
                var matchingSom = _extendedMapLine.SignalOrderMap.Find((som) => som.Signal == _message.Signal);

                if (chkDefault.Checked)
                {
                    if (matchingSom != null) _extendedMapLine.SignalOrderMap.Remove(matchingSom);
                    _extendedMapLine.DefaultSignalOrderMap = mapping;
                }
                else
                {
                    if (matchingSom != null) matchingSom.NamedMapping = mapping;
                    else if (_extendedMapLine.DefaultSignalOrderMap != mapping)
                    {
                        matchingSom = new ExtendedMapLine.SignalOrderMapping();
                        matchingSom.Signal = _message.Signal;
                        matchingSom.NamedMapping = mapping;
                        _extendedMapLine.SignalOrderMap.Add(matchingSom);
                    }
                }
            }
        }

        private void cmbMapping_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbMapping.SelectedItem != null)
            {
                // "New..." opens creation of a new mapping. On success the list is refilled and
                // the new name selected; otherwise the selection falls back to "Standard".
                if (cmbMapping.SelectedItem.ToString() == "New...")
                {
                    var nm = OrderTypeMappingForm.CreateNew(CaptureManager.Instance.Config);
                    if (nm != null)
                    {
                        ExtendedMappingForm.FillOrderTypeMappings(CaptureManager.Instance.Config.OrderMap.List, cmbMapping);
                        cmbMapping.SelectedItem = nm.Name;
                    }
                    else cmbMapping.SelectedItem = "Standard";
                }

                var selected = cmbMapping.SelectedItem.ToString();
                // The built-in "Standard" and "Ignore" entries cannot be edited.
                btnEditMapping.Enabled = selected != "Standard" && selected != "Ignore";
            }
        }

        private void btnEditMapping_Click(object sender, EventArgs e)
        {
            if (cmbMapping.SelectedItem == null) return;
            OrderTypeMappingForm.Edit(CaptureManager.Instance.Config.OrderMap[cmbMapping.SelectedItem.ToString()], Config);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Execute returns No and Review returns Yes, matching the meanings of the fallback
        /// yes/no/cancel prompt.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ManualOrderConfirmationForm));
            label1 = new Label();
            label2 = new Label();
            lblOrder = new Label();
            lblSignal = new Label();
            label4 = new Label();
            btnExecute = new Button();
            btnReview = new Button();
            btnCancel = new Button();
            label3 = new Label();
            cmbMapping = new ComboBox();
            chkDefault = new CheckBox();
            btnEditMapping = new Button();
            SuspendLayout();

            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";

            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";

            resources.ApplyResources(lblOrder, "lblOrder");
            lblOrder.Name = "lblOrder";

            resources.ApplyResources(lblSignal, "lblSignal");
            lblSignal.Name = "lblSignal";

            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";

            btnExecute.DialogResult = DialogResult.No;
            resources.ApplyResources(btnExecute, "btnExecute");
            btnExecute.Name = "btnExecute";
            btnExecute.UseVisualStyleBackColor = true;
            btnExecute.Click += btnExecute_Click;

            btnReview.DialogResult = DialogResult.Yes;
            resources.ApplyResources(btnReview, "btnReview");
            btnReview.Name = "btnReview";
            btnReview.UseVisualStyleBackColor = true;

            btnCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;

            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";

            cmbMapping.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbMapping.FormattingEnabled = true;
            resources.ApplyResources(cmbMapping, "cmbMapping");
            cmbMapping.Name = "cmbMapping";
            cmbMapping.SelectedIndexChanged += cmbMapping_SelectedIndexChanged;

            resources.ApplyResources(chkDefault, "chkDefault");
            chkDefault.Name = "chkDefault";
            chkDefault.UseVisualStyleBackColor = true;

            resources.ApplyResources(btnEditMapping, "btnEditMapping");
            btnEditMapping.Name = "btnEditMapping";
            btnEditMapping.UseVisualStyleBackColor = true;
            btnEditMapping.Click += btnEditMapping_Click;

            resources.ApplyResources(this, "$this");
            Controls.Add(btnEditMapping);
            Controls.Add(chkDefault);
            Controls.Add(cmbMapping);
            Controls.Add(label3);
            Controls.Add(btnCancel);
            Controls.Add(btnReview);
            Controls.Add(btnExecute);
            Controls.Add(lblSignal);
            Controls.Add(label4);
            Controls.Add(lblOrder);
            Controls.Add(label2);
            Controls.Add(label1);
            Name = "ManualOrderConfirmationForm";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
