/*
 * Fills a list view from the caller's notifications and sends Add, Modify, Delete, double-click
 * and Close through small private helpers. Each helper first changes the view's list and then
 * raises the matching event, so a handler sees the item already added or removed. New and selected
 * items are passed to MailNotificationDialog.EditNotificationItem. Only a true result adds the
 * item or raises an event. Button states are worked out again after every selection change, add
 * and delete.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes.Mail;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Dialogs.PeriodicMailNotification
{
    public class MailNotificationListDialog : DialogBase
    {
        public event NotificationListChanger NotificationAdded;

        public event NotificationListChanger NotificationRemoved;

        public event NotificationListChanger NotificationModified;

        public delegate void Updater();

        public delegate void NotificationListChanger(MailNotification notification);

        /// <summary>
        /// Set on every new notification in btAdd_Click and used nowhere else.
        /// </summary>
        private readonly MailSettings m_mailSettings;

        private IContainer components;
        private MailNotificationListView lvNotifList;
        private Button btAdd;
        private Button btModify;
        private Button btDelete;
        private Button btClose;

        private delegate bool MailNotificationModifier(MailNotification item);

        public MailNotificationListDialog(IList<MailNotification> loadList, MailSettings mailSettings)
        {
            InitializeComponent();
            // Only the items are copied into the view, and the caller's list object is not kept,
            // so the owner learns of later changes only through the events.
            lvNotifList.List.AddRange(loadList);
            m_mailSettings = mailSettings;
            // The view starts with no selection, so this call leaves Modify and Delete disabled.
            UpdateButtonsStates();
        }

        public void UpdateDialog()
        {
            lvNotifList.RefreshList();
        }


        private void btClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btAdd_Click(object sender, EventArgs e)
        {
            var item = new MailNotification();
            item.MailSettings = m_mailSettings;
            if (MailNotificationDialog.EditNotificationItem(item))
            {
                Add(item);
            }
        }

        private void btModify_Click(object sender, EventArgs e)
        {
            if (lvNotifList.SelectedObject != null)
            {
                Modify(lvNotifList.SelectedObject, MailNotificationDialog.EditNotificationItem);
            }
        }

        private void btDelete_Click(object sender, EventArgs e)
        {
            if (lvNotifList.SelectedObject != null)
            {
                Delete(lvNotifList.SelectedObject);
            }
        }

        private void Delete(MailNotification item)
        {
            lvNotifList.List.Remove(item);
            if (NotificationRemoved != null)
                NotificationRemoved(item);
            // Removing the item can clear the selection, so the buttons are updated again.
            UpdateButtonsStates();
        }

        private void Modify(MailNotification item, MailNotificationModifier modifier)
        {
            // The editor changes this same instance, so the view's list stays as it is and
            // RefreshList only redraws the row.
            if (modifier(item))
            {
                lvNotifList.RefreshList();
                if (NotificationModified != null)
                    NotificationModified(item);
            }
        }

        private void Add(MailNotification item)
        {
            lvNotifList.List.Add(item);
            if (NotificationAdded != null)
                NotificationAdded(item);
            UpdateButtonsStates();
        }

        private void lvNotifList_DoubleClick(object sender, EventArgs e)
        {
            // Reuses the Modify handler and its null-selection check, so a double-click with
            // nothing selected does nothing.
            btModify_Click(null, null);
        }

        private void UpdateButtonsStates()
        {
            // One assignment keeps both buttons in step with the selection.
            btModify.Enabled = btDelete.Enabled = (lvNotifList.SelectedObject != null);
        }

        private void lvNotifList_OnSelectedObjectsChanged(object sender, EventArgs e)
        {
            UpdateButtonsStates();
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
            var resources = new ComponentResourceManager(typeof(MailNotificationListDialog));
            this.btAdd = new Button();
            this.btModify = new Button();
            this.btDelete = new Button();
            this.btClose = new Button();
            this.lvNotifList = new MailNotificationListView();
            this.SuspendLayout();
            // 
            // btAdd
            // 
            resources.ApplyResources(this.btAdd, "btAdd");
            this.btAdd.Name = "btAdd";
            this.btAdd.UseVisualStyleBackColor = true;
            this.btAdd.Click += new EventHandler(this.btAdd_Click);
            // 
            // btModify
            // 
            resources.ApplyResources(this.btModify, "btModify");
            this.btModify.Name = "btModify";
            this.btModify.UseVisualStyleBackColor = true;
            this.btModify.Click += new EventHandler(this.btModify_Click);
            // 
            // btDelete
            // 
            resources.ApplyResources(this.btDelete, "btDelete");
            this.btDelete.Name = "btDelete";
            this.btDelete.UseVisualStyleBackColor = true;
            this.btDelete.Click += new EventHandler(this.btDelete_Click);
            // 
            // btClose
            // 
            resources.ApplyResources(this.btClose, "btClose");
            this.btClose.DialogResult = DialogResult.OK;
            this.btClose.Name = "btClose";
            this.btClose.UseVisualStyleBackColor = true;
            this.btClose.Click += new EventHandler(this.btClose_Click);
            // 
            // lvNotifList
            // 
            this.lvNotifList.AllowColumnReorder = true;
            resources.ApplyResources(this.lvNotifList, "lvNotifList");
            this.lvNotifList.CustomColor = CustomColor.Fore;
            this.lvNotifList.FullRowSelect = true;
            this.lvNotifList.Name = "lvNotifList";
            this.lvNotifList.SelectedObject = null;
            this.lvNotifList.SortColumn = "MailNotification";
            this.lvNotifList.SortReverse = false;
            this.lvNotifList.UseCompatibleStateImageBehavior = false;
            this.lvNotifList.View = View.Details;
            this.lvNotifList.VirtualMode = true;
            this.lvNotifList.SelectedObjectsChanged += new EventHandler(this.lvNotifList_OnSelectedObjectsChanged);
            this.lvNotifList.DoubleClick += new EventHandler(this.lvNotifList_DoubleClick);
            // 
            // MailNotificationListDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btClose);
            this.Controls.Add(this.btDelete);
            this.Controls.Add(this.btModify);
            this.Controls.Add(this.btAdd);
            this.Controls.Add(this.lvNotifList);
            this.FormBorderStyle = FormBorderStyle.Sizable;
            this.Name = "MailNotificationListDialog";
            this.ResumeLayout(false);
        }
    }
}
