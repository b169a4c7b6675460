/*
 * Mirrors the capture manager's message queue in a list view. TSMessageExtList loads the messages
 * already queued and then follows the queue's Added, Removed and Changed events, in which the
 * message is the sender. It unsubscribes from all three events on dispose. TSMessageListView
 * supplies the view, and qvTSMessagesPanel hosts it as a quick view panel.
 */
using System;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.Filtering;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtListView;
using BRIRETO.WinForms.ExtList.Views;
using System.Windows.Forms;
using BRIRETO.Clients.AutoX.TS;

using static BRIRETO.Clients.AutoX.TS.CaptureManager;

namespace BRIRETO.Clients.AutoX.Panels.QueuedMessages
{
    public class qvTSMessagesPanel : QuickViewPanel<TSMessageListView>
    {
        public qvTSMessagesPanel() { }
    }

    public class TSMessageExtList : ExtList<TSMessage>
    {
        /// <summary>
        /// The queue's current content is loaded before the three handlers are attached.
        /// </summary>
        public TSMessageExtList() : base()
        {
            Load(Instance.MessageQueue);
            Instance.MessageQueue.Added += new EventHandler(Message_Added);
            Instance.MessageQueue.Removed += new EventHandler(Message_Removed);
            Instance.MessageQueue.Changed += new EventHandler(Message_Changed);
        }

        /// <summary>
        /// Each handler is removed so the queue's events no longer reference this list after
        /// disposal.
        /// </summary>
        public override void Dispose()
        {
            Instance.MessageQueue.Changed -= new EventHandler(Message_Changed);
            Instance.MessageQueue.Added -= new EventHandler(Message_Added);
            Instance.MessageQueue.Removed -= new EventHandler(Message_Removed);
            base.Dispose();
        }

        private void Message_Added(object sender, EventArgs e)
        {
            Add(sender as TSMessage);
        }

        private void Message_Removed(object sender, EventArgs e)
        {
            Remove(sender as TSMessage);
        }

        /// <summary>
        /// Forwards an in-place change so the row for that message can refresh.
        /// </summary>
        private void Message_Changed(object sender, EventArgs e)
        {
            Changed(sender as TSMessage);
        }
    }

    public class TSMessageListView : ExtListView<TSMessage, TSMessageExtList>
    {
        public TSMessageListView() : base(new TSMessageExtView()) { }
    }
}
