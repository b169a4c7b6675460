namespace BRIRETO.Clients.WinForms.Panels.Chat
{
	partial class MessagingPanel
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessagingPanel));
			this.pnlNewMessage = new System.Windows.Forms.Panel();
			this.dummyLabel = new System.Windows.Forms.Label();
			this.tbMessage = new System.Windows.Forms.ComboBox();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.fToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.managertoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.copyToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.btnSubmit = new System.Windows.Forms.Button();
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.tbMessages = new BRIRETO.WinForms.ScrollableRichTextBox();
			this.lbDest = new System.Windows.Forms.ListBox();
			this.agSetup = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actFont = new BRIRETO.WinForms.ActionList.Action();
			this.actTemplatesManager = new BRIRETO.WinForms.ActionList.Action();
			this.actCopyToClipboard = new BRIRETO.WinForms.ActionList.Action();
			this.fontDialog = new BRIRETO.WinForms.Dialogs.FontDialogEx();
			((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
			this.pnlNewMessage.SuspendLayout();
			this.contextMenuStrip.SuspendLayout();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// actionList
			// 
			this.actionList.ActionGroups.Add(this.agSetup);
			this.actionList.Update += new System.EventHandler(this.actionList_Update);
			// 
			// pnlNewMessage
			// 
			resources.ApplyResources(this.pnlNewMessage, "pnlNewMessage");
			this.pnlNewMessage.Controls.Add(this.dummyLabel);
			this.pnlNewMessage.Controls.Add(this.tbMessage);
			this.pnlNewMessage.Controls.Add(this.btnSubmit);
			this.pnlNewMessage.Name = "pnlNewMessage";
			// 
			// dummyLabel
			// 
			resources.ApplyResources(this.dummyLabel, "dummyLabel");
			this.dummyLabel.Name = "dummyLabel";
			// 
			// tbMessage
			// 
			this.tbMessage.ContextMenuStrip = this.contextMenuStrip;
			resources.ApplyResources(this.tbMessage, "tbMessage");
			this.tbMessage.FormattingEnabled = true;
			this.tbMessage.Name = "tbMessage";
			this.tbMessage.Enter += new System.EventHandler(this.tbMessage_Enter);
			this.tbMessage.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbMessage_KeyPress);
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fToolStripMenuItem,
            this.toolStripSeparator1,
            this.managertoolStripMenuItem,
            this.copyToClipboardToolStripMenuItem});
			this.contextMenuStrip.Name = "contextMenuStrip";
			resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
			// 
			// fToolStripMenuItem
			// 
			this.actionList.SetAction(this.fToolStripMenuItem, "actFont");
			resources.ApplyResources(this.fToolStripMenuItem, "fToolStripMenuItem");
			this.fToolStripMenuItem.Name = "fToolStripMenuItem";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// managertoolStripMenuItem
			// 
			this.actionList.SetAction(this.managertoolStripMenuItem, "actTemplatesManager");
			this.managertoolStripMenuItem.Name = "managertoolStripMenuItem";
			resources.ApplyResources(this.managertoolStripMenuItem, "managertoolStripMenuItem");
			// 
			// copyToClipboardToolStripMenuItem
			// 
			this.actionList.SetAction(this.copyToClipboardToolStripMenuItem, "actCopyToClipboard");
			this.copyToClipboardToolStripMenuItem.Name = "copyToClipboardToolStripMenuItem";
			resources.ApplyResources(this.copyToClipboardToolStripMenuItem, "copyToClipboardToolStripMenuItem");
			// 
			// btnSubmit
			// 
			this.btnSubmit.ContextMenuStrip = this.contextMenuStrip;
			resources.ApplyResources(this.btnSubmit, "btnSubmit");
			this.btnSubmit.Name = "btnSubmit";
			this.btnSubmit.UseVisualStyleBackColor = true;
			this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
			// 
			// splitContainer
			// 
			resources.ApplyResources(this.splitContainer, "splitContainer");
			this.splitContainer.Name = "splitContainer";
			// 
			// splitContainer.Panel1
			// 
			this.splitContainer.Panel1.Controls.Add(this.tbMessages);
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.Controls.Add(this.lbDest);
			// 
			// tbMessages
			// 
			this.tbMessages.BackColor = System.Drawing.SystemColors.Window;
			this.tbMessages.ContextMenuStrip = this.contextMenuStrip;
			resources.ApplyResources(this.tbMessages, "tbMessages");
			this.tbMessages.Name = "tbMessages";
			this.tbMessages.ReadOnly = true;
			this.tbMessages.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.tbMessages_LinkClicked);
			// 
			// lbDest
			// 
			resources.ApplyResources(this.lbDest, "lbDest");
			this.lbDest.FormattingEnabled = true;
			this.lbDest.Name = "lbDest";
			this.lbDest.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lbDest_KeyDown);
			this.lbDest.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lbDest_MouseDoubleClick);
			// 
			// agSetup
			// 
			this.agSetup.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actFont,
            this.actTemplatesManager,
            this.actCopyToClipboard});
			this.agSetup.Name = "agSetup";
			resources.ApplyResources(this.agSetup, "agSetup");
			// 
			// actFont
			// 
			this.actFont.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.FontDialogHS;
			this.actFont.Name = "actFont";
			resources.ApplyResources(this.actFont, "actFont");
			this.actFont.Click += new System.EventHandler(this.actFont_Click);
			// 
			// actTemplatesManager
			// 
			this.actTemplatesManager.IntroductionDate = new System.DateTime(2008, 1, 29, 10, 45, 22, 250);
			this.actTemplatesManager.Name = "actTemplatesManager";
			resources.ApplyResources(this.actTemplatesManager, "actTemplatesManager");
			this.actTemplatesManager.Click += new System.EventHandler(this.actTemplatesManager_Click);
			// 
			// actCopyToClipboard
			// 
			this.actCopyToClipboard.IntroductionDate = new System.DateTime(2008, 11, 28, 18, 55, 34, 315);
			this.actCopyToClipboard.IsLocal = true;
			this.actCopyToClipboard.Name = "actCopyToClipboard";
			this.actCopyToClipboard.Shortcut = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control)));
			resources.ApplyResources(this.actCopyToClipboard, "actCopyToClipboard");
			this.actCopyToClipboard.Click += new System.EventHandler(this.actCopyToClipboard_Click);
			// 
			// MessagingPanel
			// 
			resources.ApplyResources(this, "$this");
			this.ContextMenuStrip = this.contextMenuStrip;
			this.Controls.Add(this.splitContainer);
			this.Controls.Add(this.pnlNewMessage);
			this.MinimumSize = new System.Drawing.Size(250, 50);
			this.Name = "MessagingPanel";
			((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
			this.pnlNewMessage.ResumeLayout(false);
			this.contextMenuStrip.ResumeLayout(false);
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
		private System.Windows.Forms.Panel pnlNewMessage;
		private System.Windows.Forms.Button btnSubmit;
		protected System.Windows.Forms.ComboBox tbMessage;
		private System.Windows.Forms.SplitContainer splitContainer;
		protected System.Windows.Forms.ListBox lbDest;
		private BRIRETO.WinForms.ScrollableRichTextBox tbMessages;
		private BRIRETO.WinForms.ActionList.ActionGroup agSetup;
		private BRIRETO.WinForms.ActionList.Action actFont;
		private BRIRETO.WinForms.Dialogs.FontDialogEx fontDialog;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem fToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem managertoolStripMenuItem;
		private BRIRETO.WinForms.ActionList.Action actTemplatesManager;
		private System.Windows.Forms.ToolStripMenuItem copyToClipboardToolStripMenuItem;
		private BRIRETO.WinForms.ActionList.Action actCopyToClipboard;
		private System.Windows.Forms.Label dummyLabel;
	}
}
