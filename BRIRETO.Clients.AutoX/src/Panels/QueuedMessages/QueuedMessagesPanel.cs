/*
 * Shows the messages waiting in the AutoX queue in the inherited list view, and lets the user
 * clear the whole queue or remove the selected messages, each only after a confirmation dialog.
 * Both actions work directly on CaptureManager.Instance.MessageQueue. InitializeComponent attaches
 * the context menu to the list and adds the two actions to one action group.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using BRIRETO.Clients.AutoX.TS;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.AutoX.Panels.QueuedMessages
{
	[BusinessPanel("AutoX Queued Messages", MultipleMode = MultipleMode.Single, SuperCategory = "AutoX")]
	public class QueuedMessagesPanel: qvTSMessagesPanel, IDropDragDdeLinkView
	{
		private System.ComponentModel.IContainer components;
		private ActionGroup groupMessages;
		private BRIRETO.WinForms.ActionList.Action actClear;
		private ContextMenuStrip contextMenuStrip;
		private BRIRETO.WinForms.ActionList.Action actRemove;

		private string _DialogCaption
		{
			get { return Resources.Localize("AutoX Queue"); }
		}

		public QueuedMessagesPanel()
		{
			InitializeComponent();
		}

		public override ContextMenuStrip ContextMenu
		{
			get { return contextMenuStrip; }
		}

		public void Initialize(IDropDragDdeLinkSupport support)
		{
			// Registers the list's TSMessage rows for drag, drop and DDE linking, keying each row
			// by its ID text under the name "Signal" and offering the listed fields with it.
			support.Register<TSMessage, TSMessageExtList>(this.ListView
				, new Field<TSMessage, string>.ReadCallback(msg => msg.ID.ToString()), "Signal"
				, new string[] {
					"Workspace"
					, "Interval"
					, "ReportType"
					, "Timespan"
					, "Symbol"
					, "TSOrder"
				});
		}

		private void actClear_Click(object sender, EventArgs e)
		{
			if (MessageDialog.Confirm(FindForm(), Resources.Localize("Are you sure you want to clear queue"), _DialogCaption, true))
			{
				// The queue's own Clear removes items one at a time, so a Removed event is raised
				// for each message.
				CaptureManager.Instance.MessageQueue.Clear();
			}
		}

		private void actRemove_Click(object sender, EventArgs e)
		{
			// The selection is copied first so that removing messages from the queue cannot change
			// the collection being looped over.
			List<TSMessage> selected = new List<TSMessage>(ListView.SelectedObjects);
			// When nothing is selected, the method returns without asking.
			if (selected.Count > 0 && MessageDialog.Confirm(FindForm(), Resources.Localize("Are you sure you want to remove selected messages"), _DialogCaption, true))
			{
				foreach (TSMessage msg in selected)
				{
					CaptureManager.Instance.MessageQueue.Remove(msg);
				}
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QueuedMessagesPanel));
			this.groupMessages = new ActionGroup();
			this.actClear = new BRIRETO.WinForms.ActionList.Action();
			this.actRemove = new BRIRETO.WinForms.ActionList.Action();
			this.contextMenuStrip = new ContextMenuStrip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
			this.SuspendLayout();
			// 
			// ListView
			// 
			this.ListView.ContextMenuStrip = this.contextMenuStrip;
			// 
			// actionList
			// 
			this.actionList.ActionGroups.Add(this.groupMessages);
			// 
			// groupMessages
			// 
			this.groupMessages.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
				this.actClear,
				this.actRemove});
			this.groupMessages.Name = "groupMessages";
			resources.ApplyResources(this.groupMessages, "groupMessages");
			// 
			// actClear
			// 
			this.actClear.Name = "actClear";
			resources.ApplyResources(this.actClear, "actClear");
			this.actClear.Click += new System.EventHandler(this.actClear_Click);
			// 
			// actRemove
			// 
			this.actRemove.Name = "actRemove";
			resources.ApplyResources(this.actRemove, "actRemove");
			this.actRemove.Click += new System.EventHandler(this.actRemove_Click);
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Name = "contextMenuStrip";
			resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
			// 
			// QueuedMessagesPanel
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "QueuedMessagesPanel";
			this.Controls.SetChildIndex(this.ListView, 0);
			((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
