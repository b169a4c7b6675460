/*
 * Abstract chat panel with a read-only transcript box and an input combo box with a submit button;
 * subclasses supply Submit, Status and IsRecipientAvailable. OnShow restores the saved font and,
 * when templates are on, subscribes to template folder changes and builds the template menus;
 * OnHide unsubscribes. Each transcript header is written in bold and tagged with a zero-width
 * space, so SetFont can find the headers and bold them again after a font change.
 */
#region USING DIRECTIVES

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.WinForms;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.Api.Internal;
using BRIRETO.Clients.WinForms.Dialogs;
using Action = BRIRETO.WinForms.ActionList.Action;
using Global = BRIRETO.Clients.WinForms.Classes.Global;
#endregion

namespace BRIRETO.Clients.WinForms.Panels.Chat
{
	public abstract class SingleMessagingPanel : BasePanel
	{
        /// <summary>
        /// Copied into the transcript box only in the constructor, so later changes affect only
        /// panels created afterwards.
        /// </summary>
        public static bool DetectUrls = true;
        /// <summary>
        /// Read in both OnShow and OnHide to pair the subscribe and unsubscribe of the template
        /// change handler.
        /// </summary>
        public static bool UseMessageTemplates = false;

		/// <summary>
		/// Font in invariant string form, written by actFont_Click and read in OnShow; null or
		/// empty keeps the designer font.
		/// </summary>
		[XmlSerializable]
		public string MessagesFont;
		[XmlSerializable]
		public string Receiver;
		/// <summary>
		/// Created on the first template change, then cleared and refilled on each later one.
		/// </summary>
		private ActionGroup _templatesGroup;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel pnlNewMessage;
		private System.Windows.Forms.Button btnSubmit;
		protected System.Windows.Forms.ComboBox tbMessage;
		private BRIRETO.WinForms.ActionList.ActionGroup agSetup;
		private BRIRETO.WinForms.ActionList.Action actFont; 
		private BRIRETO.WinForms.Dialogs.FontDialogEx fontDialog;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem fToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem managertoolStripMenuItem;
	    private Action actTemplatesManager;
		private BRIRETO.WinForms.ScrollableRichTextBox tbMessages;

		#region Helper methods
        protected abstract string Status { get; }
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool FlashWindow(IntPtr hWnd, bool bInvert);

		protected SingleMessagingPanel()
		{
			InitializeComponent();
			tbMessages.DetectUrls = DetectUrls;
		}

		protected SingleMessagingPanel(string receiver)
			: this()
		{
			Receiver = receiver;
		}

	    public string ReceiverName {
            get { return Receiver;}
	    }
		#endregion

		protected IGFAdminClient Client
		{
			get { return Global.Global.Client; }
		}

		protected bool IsConnected
		{
			get { return Client.Connection.Aggregate.IsConnected; }
		}

		public override string TabHeader
		{
			get { return Receiver; }
		}

		protected override void OnShow()
		{
            if (!DesignMode)
            {
                InvariantFontConverter conv = new InvariantFontConverter();
                if (!string.IsNullOrEmpty(MessagesFont))
                {
                    Font f = conv.ConvertFromString(MessagesFont) as Font;
                    SetFont(f);
                }
            }
			base.OnShow();

			if (UseMessageTemplates)
			{
				Global.MessageTemplateFolders.Changed += OnMessageTemplatesChanged;
				// Runs the handler once at once, so the menus are filled before any change is
				// raised.
				OnMessageTemplatesChanged(this, EventArgs.Empty);
			}
			else
			{
                toolStripSeparator1.Visible = managertoolStripMenuItem.Visible = false;
			}

            ActiveControl = tbMessage;
		}

		protected override void OnHide()
		{
			if (UseMessageTemplates)
			{
				Global.MessageTemplateFolders.Changed -= OnMessageTemplatesChanged;
			}

			base.OnHide();
		}

		/// <summary>
		/// Rebuilds the template actions and menus. Only items tagged with a template or folder are
		/// removed, so the font and manager items stay. The first configured folder acts as the
		/// root: its templates go straight onto the context menu, and its subfolders become
		/// submenus.
		/// </summary>
		private void OnMessageTemplatesChanged(object sender, EventArgs e)
		{
			if (_templatesGroup == null)
			{
				_templatesGroup = new ActionGroup { Name = "actTemplate", Text = "Message Templates" };
				actionList.ActionGroups.Add(_templatesGroup);
			}

			_templatesGroup.Actions.Clear();

			// Walks backward so RemoveAt never shifts an index not yet visited. For example, with
			// 5 items where items 4 and 5 are templates, it removes index 4 and then index 3.
			for (int i = contextMenuStrip.Items.Count; i >= 1; i--)
			{
				ToolStripItem item = contextMenuStrip.Items[i - 1];
				if (item.Tag is MessageTemplate || item.Tag is MessageTemplateFolder)
					contextMenuStrip.Items.RemoveAt(i - 1);
			}

			// Returning here after the clearing leaves only the fixed menu items when no templates
			// are configured.
			if (Global.Global.GlobalConfig.MessageTemplates == null)
				return;
			if (Global.Global.GlobalConfig.MessageTemplates.Folders == null)
				return;
			if (Global.Global.GlobalConfig.MessageTemplates.Folders.Count == 0)
				return;

			MessageTemplateFolder folder = Global.Global.GlobalConfig.MessageTemplates.Folders[0];
			if (folder.Templates != null)
			{
				foreach (MessageTemplate template in folder.Templates)
				{
					contextMenuStrip.Items.Add(CreateTemplateItem(template));
				}
			}

			PopulateTemplateMenu(contextMenuStrip.Items, folder.Folders);
		}

		/// <summary>
		/// Recursive: within each folder's submenu, nested folders come before that folder's own
		/// templates.
		/// </summary>
		private void PopulateTemplateMenu(ToolStripItemCollection menuItems, List<MessageTemplateFolder> folders)
		{
			if (folders == null)
				return;

			foreach (MessageTemplateFolder folder in folders)
			{
				ToolStripMenuItem menuItem = CreateFolderItem(folder);
				menuItems.Add(menuItem);

				PopulateTemplateMenu(menuItem.DropDownItems, folder.Folders);
				if (folder.Templates != null)
				{
					foreach (MessageTemplate template in folder.Templates)
					{
						menuItem.DropDownItems.Add(CreateTemplateItem(template));
					}
				}
			}
		}

		/// <summary>
		/// Relies on _templatesGroup already existing, which OnMessageTemplatesChanged ensures
		/// before any call. Each action gets a fresh GUID name, so SetAction binds the menu item by
		/// a unique name. The template's hotkey becomes the action's shortcut.
		/// </summary>
		private ToolStripMenuItem CreateTemplateItem(MessageTemplate template)
		{
			ToolStripMenuItem item = new ToolStripMenuItem(template.Title) { Tag = template };
			Action action = new Action
							{
								AutoUsing = true,
								Name = Guid.NewGuid().ToString(),
								Tag = template,
								Text = template.Title,
								Shortcut = template.Hotkey
							};
			action.Click += OnTemplateClicked;
			_templatesGroup.Actions.Add(action);
			actionList.SetAction(item, action.Name);
			action.Image = imageList.Images[0];

			item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
			return item;
		}

		private ToolStripMenuItem CreateFolderItem(MessageTemplateFolder folder)
		{
			return new ToolStripMenuItem(folder.Caption)
			{
				Tag = folder,
				Image = imageList.Images[1],
				DisplayStyle = ToolStripItemDisplayStyle.ImageAndText
			};
		}

		public void ClearMessages()
		{
			tbMessages.Clear();
		}

		public void RefreshStatus()
		{
			// Status is appended directly after the receiver with no separator, so any spacing
			// must come from Status.
			HeaderText = Resources.Localize("Chat") + " - " + Receiver + Status;
		}

		public void AddMessage(object source, string message, bool isOutgoing)
		{
			AddMessage(source, message, isOutgoing, DateTime.Now);
		}

		public void AddNewMessage(string message, string source)
		{
			// Flashes the main window when the panel is docked inside it (a DockForm that is not
			// independent); otherwise it flashes the panel's own form.
			DockForm df = ParentForm as DockForm;
			if (df != null && !df.Independent)
			{
                FlashWindow(UIGlobal.MainForm.Handle, true);
            }
			else
			{
                FlashWindow(ParentForm.Handle, true);
            }

			Hub.PlaySound("Chat Message");
			AddMessage(source, message, false);
		}

		internal void AddMessage(object destination, string message, bool isOutgoing, DateTime timestamp)
		{
			tbMessages.AppendText(string.Format("{0}{1} {2}{3}", 
                timestamp.Date < DateTime.Now.Date ? timestamp.Date.ToShortDateString() + " " : "",
                timestamp.ToShortTimeString(),
                isOutgoing ? Resources.Localize("to ") : "",
                destination), false, SystemColors.WindowText, Tools.CreateNewFont(tbMessage.Font, FontStyle.Bold),
				"\u200b");
			tbMessages.AppendText(":" + message + "\n", true, SystemColors.WindowText, tbMessage.Font, null);
		}

		private void actionList_Update(object sender, EventArgs e)
		{
			// Submit needs a connection, non-blank text and an available recipient.
			btnSubmit.Enabled = IsConnected && tbMessage.Text.Trim().Length > 0 && IsRecipientAvailable;
		}

		protected abstract void Submit();
        protected abstract bool IsRecipientAvailable { get;}

		private void btnSubmit_Click(object sender, EventArgs e)
		{
			// Submit runs before the input is cleared, so subclasses can read tbMessage.Text.
			Submit();

			string msg = tbMessage.Text.Trim();
			if (msg != string.Empty)
			{
				// The sent text moves to the top of the drop-down history, and any earlier copy is
				// removed so it never appears twice.
				tbMessage.SelectedIndex = -1;
				tbMessage.Items.Remove(msg);
				tbMessage.Items.Insert(0, msg);
			}

			tbMessage.Text = "";
			tbMessage.Focus();
		}

		private void tbMessage_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Because Enter goes through the button's Enabled state, it obeys the same rules as
			// the Update handler.
			if (btnSubmit.Enabled && e.KeyChar == '\r')
			{
				btnSubmit.PerformClick();
			}
		}

		private void tbMessage_Enter(object sender, EventArgs e)
		{
			// Mono's container raises Enter again from a Select of the control it is activating (its focus may lag under X)
			if (tbMessage.GetContainerControl()?.ActiveControl != tbMessage)
				tbMessage.Select();
		}

		/// <summary>
		/// Applies the font to both boxes, then selects each tagged header range and sets it to the
		/// bold variant. EndUpdate sits in finally so redraw resumes even if a step throws.
		/// Afterwards the caret moves to the end and the view scrolls there.
		/// </summary>
		private void SetFont(Font newFont)
		{
			tbMessage.Font = newFont;
			tbMessages.Font = newFont;

			Font sender = Tools.CreateNewFont(newFont, FontStyle.Bold);

			try
			{
				tbMessages.BeginUpdate();

				foreach (TextPosition tp in tbMessages.GetMarkedPositions("\u200b"))
				{
					tbMessages.Select(tp.StartIndex, tp.Length);
					tbMessages.SelectionFont = sender;
				}
			}
			finally
			{
				tbMessages.EndUpdate();
			}

			tbMessages.Select(tbMessages.Text.Length, 0);

			tbMessages.DoScrollToEnd();
		}

		private void actFont_Click(object sender, EventArgs e)
		{
			// The dialog opens on the current input font; on OK the font is saved as an invariant
			// string and a clone is applied.
			fontDialog.Font = tbMessage.Font; 
			if (fontDialog.ShowDialog() == DialogResult.OK)
			{
				InvariantFontConverter conv = new InvariantFontConverter();
                MessagesFont = conv.ConvertToString(fontDialog.Font);
				SetFont(fontDialog.Font.Clone() as Font);
			}
		}

		private void actTemplatesManager_Click(object sender, EventArgs e)
		{
			using (MessageTemplatesManager mtf = new MessageTemplatesManager())
				mtf.ShowDialog();
		}

		private void OnTemplateClicked(object sender, EventArgs e)
		{
			MessageTemplate item = (sender as Action).Tag as MessageTemplate;
			// Replaces any typed text with the template body rather than inserting it.
			tbMessage.Text = item.Body;
		}

		private void SingleChatPanel_Load(object sender, EventArgs e)
		{
            ActiveControl = tbMessage;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SingleMessagingPanel));
			this.pnlNewMessage = new System.Windows.Forms.Panel();
			this.tbMessage = new System.Windows.Forms.ComboBox();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.fToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.managertoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.btnSubmit = new System.Windows.Forms.Button();
			this.tbMessages = new BRIRETO.WinForms.ScrollableRichTextBox();
			this.agSetup = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actFont = new BRIRETO.WinForms.ActionList.Action();
			this.fontDialog = new BRIRETO.WinForms.Dialogs.FontDialogEx();
			this.actTemplatesManager = new BRIRETO.WinForms.ActionList.Action();
			((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
			this.pnlNewMessage.SuspendLayout();
			this.contextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// actionList
			// 
			this.actionList.ActionGroups.Add(this.agSetup);
			this.actionList.Update += new System.EventHandler(this.actionList_Update);
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.Images.SetKeyName(0, "Document.png");
			this.imageList.Images.SetKeyName(1, "Folder.png");
			// 
			// pnlNewMessage
			// 
			resources.ApplyResources(this.pnlNewMessage, "pnlNewMessage");
			this.pnlNewMessage.Controls.Add(this.tbMessage);
			this.pnlNewMessage.Controls.Add(this.btnSubmit);
			this.pnlNewMessage.Name = "pnlNewMessage";
			// 
			// tbMessage
			// 
			resources.ApplyResources(this.tbMessage, "tbMessage");
			this.tbMessage.ContextMenuStrip = this.contextMenuStrip;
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
            this.managertoolStripMenuItem});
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
			// btnSubmit
			// 
			this.btnSubmit.ContextMenuStrip = this.contextMenuStrip;
			resources.ApplyResources(this.btnSubmit, "btnSubmit");
			this.btnSubmit.Name = "btnSubmit";
			this.btnSubmit.UseVisualStyleBackColor = true;
			this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
			// 
			// tbMessages
			// 
			this.tbMessages.BackColor = System.Drawing.SystemColors.Window;
			this.tbMessages.ContextMenuStrip = this.contextMenuStrip;
			resources.ApplyResources(this.tbMessages, "tbMessages");
			this.tbMessages.Name = "tbMessages";
			this.tbMessages.ReadOnly = true;
			// 
			// agSetup
			// 
			this.agSetup.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actFont,
            this.actTemplatesManager});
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
			// SingleMessagingPanel
			// 
			resources.ApplyResources(this, "$this");
			this.ContextMenuStrip = this.contextMenuStrip;
			this.Controls.Add(this.tbMessages);
			this.Controls.Add(this.pnlNewMessage);
			this.MinimumSize = new System.Drawing.Size(250, 100);
			this.Name = "SingleMessagingPanel";
			this.Load += new System.EventHandler(this.SingleChatPanel_Load);
			((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
			this.pnlNewMessage.ResumeLayout(false);
			this.contextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
