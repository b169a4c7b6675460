using System;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Dialogs.LoggedInUsers
{
    public partial class LoggedInUsersDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoggedInUsersDialog));
            this.label1 = new System.Windows.Forms.Label();
            this.listView = new BRIRETO.Clients.WinForms.Dialogs.LoggedInUsers.LoggedInUsersListView();
            this.btOk = new System.Windows.Forms.Button();
            this.btDisconnect = new System.Windows.Forms.Button();
            this.chbShowOnStart = new System.Windows.Forms.CheckBox();
            this.labelForce = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // listView
            // 
            this.listView.AllowColumnReorder = true;
            resources.ApplyResources(this.listView, "listView");
            this.listView.CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView.Name = "listView";
            this.listView.SelectedObject = null;
            this.listView.SortColumn = "LoggedUserClient";
            this.listView.SortReverse = false;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.VirtualMode = true;
            this.listView.SelectedObjectsChanged += new System.EventHandler(this.listView_OnSelectedObjectsChanged);
            // 
            // btOk
            // 
            resources.ApplyResources(this.btOk, "btOk");
            this.btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOk.Name = "btOk";
            this.btOk.UseVisualStyleBackColor = true;
            // 
            // btDisconnect
            // 
            resources.ApplyResources(this.btDisconnect, "btDisconnect");
            this.btDisconnect.Name = "btDisconnect";
            this.btDisconnect.UseVisualStyleBackColor = true;
            this.btDisconnect.Click += new System.EventHandler(this.btDisconnect_Click);
            // 
            // chbShowOnStart
            // 
            resources.ApplyResources(this.chbShowOnStart, "chbShowOnStart");
            this.chbShowOnStart.Name = "chbShowOnStart";
            this.chbShowOnStart.UseVisualStyleBackColor = true;
            this.chbShowOnStart.CheckedChanged += new System.EventHandler(this.chbShowOnStart_CheckedChanged);
            // 
            // labelForce
            // 
            resources.ApplyResources(this.labelForce, "labelForce");
            this.labelForce.Name = "labelForce";
            // 
            // LoggedInUsersDialog
            // 
            this.AcceptButton = this.btOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btOk;
            this.Controls.Add(this.labelForce);
            this.Controls.Add(this.chbShowOnStart);
            this.Controls.Add(this.btDisconnect);
            this.Controls.Add(this.btOk);
            this.Controls.Add(this.listView);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "LoggedInUsersDialog";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Label label1;
        private LoggedInUsersListView listView;
        private Button btOk;
        private Button btDisconnect;
        private CheckBox chbShowOnStart;
        private Label labelForce;
    }
}
