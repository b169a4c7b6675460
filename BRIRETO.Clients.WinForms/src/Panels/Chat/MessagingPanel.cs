/*
 * Base for docked chat panels with a read-only message log, a destination list and an input combo
 * that keeps sent-text history; subclasses supply destinations, the receiver, single-chat panels
 * and read-only state. OnShow applies the saved font, builds message-template menu items when
 * templates are enabled, and subscribes to user status and relation events that rebuild the
 * destination list; OnHide undoes these subscriptions. Each message is a bold, colored header
 * tagged with an invisible marker, followed by a plain body. The marker lets a font change re-bold
 * the headers and lets copy strip it.
 */
using BRIRETO.Api;
using BRIRETO.Api.Messaging.Notifications;
using BRIRETO.Api.Users;
using BRIRETO.Api.Utils;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.Common;
using BRIRETO.WinForms;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Action = BRIRETO.WinForms.ActionList.Action;

namespace BRIRETO.Clients.WinForms.Panels.Chat
{
	[BusinessPanel("Chat", SuperCategory = "Communications", MultipleMode = MultipleMode.Single)]
	public abstract partial class MessagingPanel: BasePanel
	{
		/// <summary>
		/// Read only in the constructor, so a change affects panels created afterwards.
		/// </summary>
		public static bool DetectUrls = true;
		public static bool UseMessageTemplates;
		/// <summary>
		/// Zero-width space passed with each header as a marker. SetFont looks up header ranges by
		/// it, and copy removes it.
		/// </summary>
		internal const string TimeStampMarker = "\u200B";

		[XmlSerializable]
		public bool UseIndividualWindows = true;
		/// <summary>
		/// Invariant-culture font string written by InvariantFontConverter; when null or empty, the
		/// designer font stays.
		/// </summary>
		[XmlSerializable]
		public string MessagesFont;
		protected readonly string ToAll = "All".Localize();
		protected readonly string ToEmergency = "Emergency".Localize();

		/// <summary>
		/// Created on the first template rebuild and reused afterwards; its actions are cleared and
		/// recreated on each rebuild.
		/// </summary>
		private ActionGroup _templatesGroup;

		public override bool HideOnClose => true;
		private ITalriTia Client => Global.Client;

		protected MessagingPanel()
		{
			InitializeComponent();
			tbMessages.DetectUrls = DetectUrls;
		}

		public void SetHot()
		{
			Hot = true;
		}

		protected override void OnShow()
		{
			// Round-trips the stored string through a Font and writes the normalized string back.
			if (!DesignMode && !string.IsNullOrEmpty(MessagesFont))
			{
				var ic = new InvariantFontConverter();
				Font font = ic.ConvertFromString(MessagesFont) as Font;
				SetFont(font);
				MessagesFont = ic.ConvertToString(font);
			}
			base.OnShow();

			if (UseMessageTemplates)
			{
				// Calling the handler right after subscribing builds the menu now instead of
				// waiting for the next change.
				MessageTemplateFolders.Changed += OnMessageTemplatesChanged;
				OnMessageTemplatesChanged(this, EventArgs.Empty);
				MessageTemplateFolders.Selected += OnTemplateSelected;
			}
			else
			{
				toolStripSeparator1.Visible = managertoolStripMenuItem.Visible = false;
			}
			// Subscribe unsubscribes first, so a second OnShow without OnHide does not register
			// handlers twice.
			Subscribe();
		}

		private void OnTemplateSelected(object sender, MessageTemplateSelectedEventArgs e)
		{
			tbMessage.Text = e.Template.Body;
			ActiveControl = tbMessage;
		}

		protected override void OnHide()
		{
			if (UseMessageTemplates)
			{
				MessageTemplateFolders.Changed -= OnMessageTemplatesChanged;
				MessageTemplateFolders.Selected -= OnTemplateSelected;
			}
			Unsubscribe();

			base.OnHide();
		}

		private void OnMessageTemplatesChanged(object sender, EventArgs e)
		{
			if (_templatesGroup == null)
			{
				_templatesGroup = new ActionGroup
				{
					Name = "actTemplate",
					Text = "Message Templates"
				};
				actionList.ActionGroups.Add(_templatesGroup);
			}
			_templatesGroup.Actions.Clear();

			// Remove old template/folder items from menu
			for (int i = contextMenuStrip.Items.Count; i >= 1; i--)
			{
				// Walks backwards so that RemoveAt never shifts an item not yet visited; with 7
				// items, i runs 7..1 over indices 6..0. Only items whose Tag is a template or
				// folder are removed, so the designer's font, separator, manager and copy items
				// stay.
				var item = contextMenuStrip.Items[i - 1];
				if (item.Tag is MessageTemplate || item.Tag is MessageTemplateFolder)
					contextMenuStrip.Items.RemoveAt(i - 1);
			}
			if (Global.GlobalConfig.MessageTemplates == null)
				return;
			if (Global.GlobalConfig.MessageTemplates.Folders == null)
				return;
			if(Global.GlobalConfig.MessageTemplates.Folders.Count == 0)
				return;

			// Only the first folder is the root: its templates go on the top level of the context
			// menu, and its subfolders become nested submenus.
			MessageTemplateFolder main = Global.GlobalConfig.MessageTemplates.Folders[0];
			if (main.Templates != null)
				foreach (MessageTemplate t in main.Templates)
					contextMenuStrip.Items.Add(CreateTemplateItem(t));
			PopulateTemplateMenu(contextMenuStrip.Items, main.Folders);
		}

		private void PopulateTemplateMenu(ToolStripItemCollection menuItems, List<MessageTemplateFolder> folders)
		{
			if (folders == null)
				return;

			foreach (MessageTemplateFolder f in folders)
			{
				var item = CreateFolderItem(f);
				menuItems.Add(item);

				// Within each folder, subfolders are added before that folder's templates.
				PopulateTemplateMenu(item.DropDownItems, f.Folders);
				if (f.Templates != null)
					foreach (MessageTemplate t in f.Templates)
						item.DropDownItems.Add(CreateTemplateItem(t));
			}
		}

		private ToolStripMenuItem CreateTemplateItem(MessageTemplate template)
		{
			var item = new ToolStripMenuItem(template.Title)
			{
				Tag = template
			};
			// A new GUID gives each action a unique name, which SetAction uses as the key to bind
			// the menu item. The template in Tag is what OnTemplateClicked reads back.
			var action = new Action
			{
				AutoUsing = true,
				Name = Guid.NewGuid().ToString(),
				Tag = template,
				Text = template.Title,
				Shortcut = template.Hotkey
			};

			action.Click += OnTemplateClicked;
			// Requires _templatesGroup, which OnMessageTemplatesChanged creates before any item is
			// built.
			_templatesGroup.Actions.Add(action);
			actionList.SetAction(item, action.Name);

			SetImage(item, 0);
			item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;

			return item;
		}

		private ToolStripMenuItem CreateFolderItem(MessageTemplateFolder folder)
		{
			var item = new ToolStripMenuItem(folder.Caption)
			{
				Tag = folder
			};
			SetImage(item, 1);
			item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;

			return item;
		}

		private static void SetImage(ToolStripItem menuItem, int index)
		{
			// Index 1 selects the folder image; any other value selects the document image.
			menuItem.Image = index == 1 ?
				Properties.Resources.Folder :
				Properties.Resources.Document;
		}

		protected virtual void Submit()
		{
			// Non-blank text moves to the front of the history list, with any earlier copy removed
			// first. For example, items ["b","a"] become ["a","b"] after "a" is submitted. The
			// input is cleared even when the text was blank.
			string s = tbMessage.Text.Trim();
			if (s != string.Empty)
			{
				tbMessage.SelectedIndex = -1;
				tbMessage.Items.Remove(s);
				tbMessage.Items.Insert(0, s);
			}
			tbMessage.Text = "";
			tbMessage.Focus();
		}

		private void Unsubscribe()
		{
			Client.Users.UserRelationsChanged -= TalriTia_OnUserRelationsChanged;
			Client.Users.UserStatusChanged -= TalriTia_OnUserStatusChanged;
		}

		private void Subscribe()
		{
			if (DesignMode)
				return;
			Unsubscribe();
			Client.Users.UserRelationsChanged += TalriTia_OnUserRelationsChanged;
			Client.Users.UserStatusChanged += TalriTia_OnUserStatusChanged;
		}

		public void RefreshDests()
		{
			if (DesignMode)
				return;

			// The previous selection is set again after the rebuild, so it survives when the same
			// destination is still listed.
			object dest = lbDest.SelectedItem;
			lbDest.Items.Clear();

			foreach (object user in GetDestinations())
				lbDest.Items.Add(user);
			lbDest.SelectedItem = dest;
		}

		protected virtual bool FilterChannel(NotificationChannel notificationChannel) => true;

		public void ClearMessages()
		{
			tbMessages.Clear();
		}

		/// <summary>
		/// Adds a chat panel message represented by the sender, the body of the message, the sender's color and timestamp.
		/// </summary>
		protected void AddMessage(object destination, string message, bool isOutgoing, Color color, DateTime timestamp)
		{
			AppendMessageHeader(destination, isOutgoing, color, timestamp);
			// The header uses the caller's color in bold; the body uses window-text color in the
			// input box's font.
			tbMessages.AppendText(message, true, SystemColors.WindowText, tbMessage.Font);
		}

		/// <summary>
		/// Append the Message Header, sender name, message receiver, color user + timestamp to the chat messages.
		/// </summary>
		private void AppendMessageHeader(object destination, bool isOutgoing, Color color, DateTime timestamp)
		{
			// The short date is added only when the timestamp is before today. A message sent to
			// All yesterday at 14:05 gets yesterday's date, then 14:05, then the localized "to "
			// and All; a message from today gets only the time.
			string senderNameMessageHeader = (timestamp.Date < DateTime.Now.Date ? timestamp.Date.ToShortDateString() + " " : "") +
			                      timestamp.ToShortTimeString() + " " +
			                      (isOutgoing ? "to ".Localize() : "") + $"{destination}";
			tbMessages.AppendText(senderNameMessageHeader, false, color, BRIRETO.WinForms.Classes.Tools.CreateNewFont(tbMessage.Font, FontStyle.Bold), TimeStampMarker);
		}

		protected abstract bool IsReadOnly { get; }
		protected abstract IReadOnlyList<object> GetDestinations();
		protected abstract SingleMessagingPanel GetSingleChatPanel(string receiver);
		protected abstract string GetReceiver();
		protected abstract SingleMessagingPanel CreateSingleMessagingPanel(string receiver);

		private void actionList_Update(object sender, EventArgs e)
		{
			// Submit needs a selected destination, non-blank text and a live connection. This is
			// rechecked on each action-list update.
			btnSubmit.Enabled = lbDest.SelectedIndex >= 0 && tbMessage.Text.Trim().Length > 0 && Client.Connection.Aggregate.IsConnected;

			// Read-only panels hide the input and destination list and collapse the destination
			// pane.
			pnlNewMessage.Visible = lbDest.Visible = !IsReadOnly;
			splitContainer.Panel2Collapsed = IsReadOnly;
		}

		private void TalriTia_OnUserStatusChanged(ITalriTia c, UserStatusChangedEventArgs e) => RefreshDests();
		private void TalriTia_OnUserRelationsChanged(ITalriTia c, ConfigChangedEventArgs e) => RefreshDests();

		protected virtual bool OnMessageSubmitting(string dest) => true;

		private void ShowChatPopup()
		{
			// A popup needs individual windows enabled and a selected destination.
			if (!UseIndividualWindows || lbDest.SelectedItem == null)
				return;

			SingleMessagingPanel panel = GetSingleChatPanel(GetReceiver());

			// Opens a new popup container if the panel is not on screen, otherwise activates the
			// existing one.
			if (!ViewManager.IsOnScreen(panel))
				ViewManager.Manager.CreateContainer(panel).Popup(true);
			else
				ViewManager.Manager.Activate(panel, false);
		}

		private void tbMessage_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter submits only while the button is enabled, so the same checks as the button
			// apply.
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
		/// The new font goes to all three controls. Each marked header range is then re-selected
		/// and set to a bold variant, keeping headers bold in the new face. The caret then moves to
		/// the end and the log scrolls there.
		/// </summary>
		private void SetFont(Font newFont)
		{
			tbMessage.Font = newFont;
			lbDest.Font = newFont;
			tbMessages.Font = newFont;

			Font smallFont = BRIRETO.WinForms.Classes.Tools.CreateNewFont(newFont, FontStyle.Bold);

			// EndUpdate sits in finally, so updating resumes even if a selection throws.
			tbMessages.BeginUpdate();
			try
			{
				foreach (TextPosition textPosition in tbMessages.GetMarkedPositions(TimeStampMarker))
				{
					tbMessages.Select(textPosition.StartIndex, textPosition.Length);
					tbMessages.SelectionFont = smallFont;
				}
			}
			finally
			{
				tbMessages.EndUpdate();
			}

			tbMessages.Select(tbMessages.Text.Length, 0);
			tbMessages.DoScrollToEnd();
		}
		private void actCopyToClipboard_Click(object sender, EventArgs e)
		{
			string s = "";
			if (tbMessages.Focused)
			{
				// Only the focused control is copied from. For the log, markers are stripped and
				// line breaks become CRLF. Nothing is copied when no candidate is focused or the
				// selection is empty.
				s = ScrollableRichTextBox.RemoveMarkers(tbMessages.SelectedText, TimeStampMarker);
				if (s.Length > 0)
				{
					s = s.Replace("\n", "\r\n");
				}
			}
			else if (tbMessage.Focused)
			{
				s = tbMessage.SelectedText;
			}
			else if (lbDest.Focused && lbDest.SelectedItem != null)
			{
				s = lbDest.SelectedItem.ToString();
			}
			if (s.Length > 0)
			{
				DataObject o = new DataObject();
				o.SetData(DataFormats.StringFormat, s);
				try
				{
					// Passing true keeps the data on the clipboard after the application exits.
					// Clipboard failures are caught and ignored.
					Clipboard.SetDataObject(o, true);
				}
				catch
				{
				}
			}
		}
		private void actFont_Click(object sender, EventArgs e)
		{
			// The dialog opens with the current input font. The string is stored before a clone of
			// the chosen font is applied.
			fontDialog.Font = tbMessage.Font;
			if (fontDialog.ShowDialog() == DialogResult.OK)
			{
				var ic = new InvariantFontConverter();
				MessagesFont = ic.ConvertToString(fontDialog.Font);
				SetFont(fontDialog.Font.Clone() as Font);
			}
		}
		private void actTemplatesManager_Click(object sender, EventArgs e)
		{
			using (var manager = new MessageTemplatesManager())
				manager.ShowDialog();
		}

		private void OnTemplateClicked(object sender, EventArgs e)
		{
			// Clicking a template goes through the static MessageTemplateFolders.Selected event,
			// which OnTemplateSelected handles by loading the template's body into the input box.
			MessageTemplateFolders.OnSelected((sender as Action).Tag as MessageTemplate);
		}
		private void lbDest_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			ShowChatPopup();
		}
		private void lbDest_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
				ShowChatPopup();
		}
		/// <summary>
		/// Static, so one handler receives link clicks from every panel, with the panel passed as
		/// sender.
		/// </summary>
		public static event LinkClickedEventHandler LinkClicked;

		private void tbMessages_LinkClicked(object sender, LinkClickedEventArgs e)
		{
			LinkClicked?.Invoke(this, e);
		}

		private void btnSubmit_Click(object sender, EventArgs e)
		{
			Submit();
		}
	}
}
