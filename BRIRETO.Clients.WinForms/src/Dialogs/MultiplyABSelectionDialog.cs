/*
 * Lets the user tick allocation blocks and choose a target file name, then hands back the ticked
 * block names with that name. Execute runs the form modally. ValidateState runs on every filename
 * edit, every item check and the OK click; it sets the ErrorProvider icons and decides whether OK
 * may close the form. Browse only fills the text box, and nothing is written to disk here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api.Allocation;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    public class MultiplyABSelectionDialog : BRIRETO.WinForms.Dialogs.DialogBase
    {
        private System.ComponentModel.IContainer components;
        private AllocBlockListView allocBlockListView;
        private Button btnCancel;
        private Button btnOK;
        private Button btnBrowse;
        private TextBox txtFilename;
        private SaveFileDialog saveFileDialog;
        private ErrorProvider errorProvider;
        private Label label1;

        public MultiplyABSelectionDialog()
        {
            InitializeComponent();
            errorProvider.SetIconAlignment(txtFilename, ErrorIconAlignment.TopLeft);
            errorProvider.SetIconAlignment(allocBlockListView, ErrorIconAlignment.TopLeft);
        }

        /// <summary>
        /// When the user cancels, this returns null and sets filename to an empty string, so
        /// callers must test the list for null. On OK the list holds the Name of each checked
        /// block.
        /// </summary>
        public static List<string> Execute(out string filename)
        {
            using (var dlg = new MultiplyABSelectionDialog())
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    filename = dlg.txtFilename.Text;
                    return dlg.allocBlockListView.CheckedObjects.Select(ab => ab.Name).ToList();
                }            
            }

            filename = "";
            return null;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                txtFilename.Text = saveFileDialog.FileName;
            }
        }

        private bool ValidateState()
        {
            // Only emptiness is tested. A failing filename returns before the block list is
            // checked, so the list's error icon keeps its previous state.
            if (String.IsNullOrEmpty(txtFilename.Text))
            {
                errorProvider.SetError(txtFilename, "Invalid filename specified");
                return false;
            }
            errorProvider.SetError(txtFilename, "");

            if (allocBlockListView.CheckedObjects.Count() == 0)
            {
                errorProvider.SetError(allocBlockListView, "No allocation blocks selected");
                return false;
            }
            errorProvider.SetError(allocBlockListView, "");
            return true;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // WinForms applies btnOK's own DialogResult of OK to the form before this Click
            // handler runs, so resetting it to None keeps the dialog open while input is invalid.
            DialogResult = ValidateState() ? DialogResult.OK : DialogResult.None;

        }

        private void txtFilename_TextChanged(object sender, EventArgs e)
        {
            ValidateState();
        }

        private void allocBlockListView_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            //The State is checked after the change has been applied
            BeginInvoke((MethodInvoker)(() => ValidateState()));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiplyABSelectionDialog));
            btnCancel = new Button();
            btnOK = new Button();
            btnBrowse = new Button();
            txtFilename = new TextBox();
            saveFileDialog = new SaveFileDialog();
            errorProvider = new ErrorProvider(components);
            allocBlockListView = new AllocBlockListView();
            label1 = new Label();
            ((System.ComponentModel.ISupportInitialize)errorProvider).BeginInit();
            SuspendLayout();
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.OK;
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.Name = "btnOK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += btnOK_Click;
            // 
            // btnBrowse
            // 
            resources.ApplyResources(btnBrowse, "btnBrowse");
            btnBrowse.Name = "btnBrowse";
            btnBrowse.UseVisualStyleBackColor = true;
            btnBrowse.Click += btnBrowse_Click;
            // 
            // txtFilename
            // 
            resources.ApplyResources(txtFilename, "txtFilename");
            txtFilename.Name = "txtFilename";
            txtFilename.TextChanged += txtFilename_TextChanged;
            // 
            // saveFileDialog
            // 
            saveFileDialog.DefaultExt = "xml";
            resources.ApplyResources(saveFileDialog, "saveFileDialog");
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            // 
            // allocBlockListView
            // 
            allocBlockListView.AllowColumnReorder = true;
            allocBlockListView.CheckBoxes = true;
            allocBlockListView.CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
            allocBlockListView.FullRowSelect = true;
            resources.ApplyResources(allocBlockListView, "allocBlockListView");
            allocBlockListView.Name = "allocBlockListView";
            allocBlockListView.SelectedObject = null;
            allocBlockListView.SortColumn = "AllocationBlock";
            allocBlockListView.SortReverse = false;
            allocBlockListView.UseCompatibleStateImageBehavior = false;
            allocBlockListView.View = View.Details;
            allocBlockListView.VirtualMode = true;
            allocBlockListView.ItemCheck += allocBlockListView_ItemCheck;
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // MultiplyABSelectionDialog
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(label1);
            Controls.Add(txtFilename);
            Controls.Add(btnBrowse);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            Controls.Add(allocBlockListView);
            Name = "MultiplyABSelectionDialog";
            ((System.ComponentModel.ISupportInitialize)errorProvider).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
   }

}
