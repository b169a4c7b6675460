/*
 * Shows the shared log collection in a filterable dockable panel. LogExtList loads the logs
 * already held by the capture manager instance and then appends each new log that passes its
 * current filter. LogPanel hosts that list through LogListView and qvLogPanel and keeps its active
 * filter in the Current property. It restores that filter from the configuration when created and
 * writes it back when hidden.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BRIRETO.Filtering.FilterDescriptions;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.Filtering;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtListView;

using static BRIRETO.Clients.AutoX.TS.CaptureManager;

namespace BRIRETO.Clients.AutoX.Panels.Log
{
    using Log = BRIRETO.Clients.AutoX.Log;

    public class LogExtList : ExtList<Log>
    {
        /// <summary>
        /// Existing logs are loaded before the handler is attached, so later logs arrive only
        /// through Instance_NewLog.
        /// </summary>
        public LogExtList() : base()
        {
            Load(Instance.Logs);
            Instance.NewLog += new EventHandler(Instance_NewLog);
        }

        /// <summary>
        /// Unsubscribes so the long-lived instance event stops referencing this list once it is
        /// disposed.
        /// </summary>
        public override void Dispose()
        {
            Instance.NewLog -= new EventHandler(Instance_NewLog);
            base.Dispose();
        }

        /// <summary>
        /// The new log arrives as the sender. Only live additions are tested against Filter here,
        /// and a null Filter admits every log.
        /// </summary>
        void Instance_NewLog(object sender, EventArgs e)
        {
            Log log = sender as Log;
            if (Filter == null || Filter.Test(log))
                Add(log);
        }
    }

    public class LogListView : ExtListView<Log, LogExtList, LogExtView>
    {
        public LogListView() : base() { }
    }

    [BusinessPanel("AutoX Log", MultipleMode=MultipleMode.Single, SuperCategory="AutoX")]
    public class LogPanel : qvLogPanel, IDropDragDdeLinkView
    {
        private System.ComponentModel.IContainer components;
        private BRIRETO.WinForms.ActionList.ActionGroup groupLog;
        private BRIRETO.WinForms.ActionList.Action actFilter;
        private ContextMenuStrip contextMenuStrip;
        private BRIRETO.WinForms.ActionList.Action actClear;
        private FilterDescription<Log> _current = new FilterDescription<Log>();

        /// <summary>
        /// Restores the filter saved at the last hide. The Current setter rebuilds the list filter
        /// at once.
        /// </summary>
        public LogPanel() : base()
        {

            InitializeComponent();
            Current = Instance.Config.LastLogFilter;
        }

        public override ContextMenuStrip ContextMenu { get { return contextMenuStrip; } }

        /// <summary>
        /// Stores the active filter so the next LogPanel created starts with it.
        /// </summary>
        protected override void OnHide()
        {
            Instance.Config.LastLogFilter = Current;
            base.OnHide();
        }

        /// <summary>
        /// Registers the list view's columns for Log before opening the dialog, which also receives
        /// the saved filter list and the selected log. A null result leaves the current filter
        /// unchanged.
        /// </summary>
        private void EditFilter()
        {
            ColumnProviders.Register<Log>(ListView.ColumnView);

            FilterDescription<Log> description = FilterDialog.Execute<Log>(Instance.Config.LogFilters,
                                            Current, ListView.SelectedObject, false, "Log");
            if (description != null)
            {
                Current = description;
            }
        }

        [XmlSerializable]
        public FilterDescription<Log> Current
        {
            get { return _current; }
            // Assigning a description replaces ListView.List.Filter with a new filter built from
            // it, so a value must never be null.
            set
            {
                _current = value;
                ListView.List.Filter = _current.CreateFilter();
            }
        }

        #region IDropDragDdeLinkView

        /// <summary>
        /// Registers the log list with a key function that turns each log's ID into a string,
        /// together with "Signal" and a set of column names.
        /// </summary>
        public void Initialize(IDropDragDdeLinkSupport support)
        {
            support.Register<Log, LogExtList>(ListView, delegate(Log log) { return log.ID.ToString(); }, "Signal",new string[] { "Workspace", "Interval", "ReportType", "Message", "Timespan", "Level" });
        }

        #endregion

        private void actFilter_Click(object sender, EventArgs e)
        {
            EditFilter();
        }

        /// <summary>
        /// Clears both the shared collection and the displayed list, because clearing the source
        /// alone raises no event here.
        /// </summary>
        private void actClear_Click(object sender, EventArgs e)
        {
            Instance.Logs.Clear();
            ListView.List.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up the two actions and the context menu. Resource values are applied between
        /// BeginInit and EndInit of the action list, and SetChildIndex(ListView, 0) brings the list
        /// view to the front of the z-order.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogPanel));
            groupLog = new BRIRETO.WinForms.ActionList.ActionGroup();
            actFilter = new BRIRETO.WinForms.ActionList.Action();
            actClear = new BRIRETO.WinForms.ActionList.Action();
            contextMenuStrip = new ContextMenuStrip(components);
            ((System.ComponentModel.ISupportInitialize)actionList).BeginInit();
            SuspendLayout();

            ListView.ContextMenuStrip = contextMenuStrip;

            actionList.ActionGroups.Add(groupLog);

            groupLog.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] { actFilter, actClear });
            groupLog.Name = "groupLog";
            resources.ApplyResources(groupLog, "groupLog");

            actFilter.Name = "actFilter";
            resources.ApplyResources(actFilter, "actFilter");
            actFilter.Click += new EventHandler(actFilter_Click);

            actClear.Name = "actClear";
            resources.ApplyResources(actClear, "actClear");
            actClear.Click += new EventHandler(actClear_Click);

            contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(contextMenuStrip, "contextMenuStrip");

            resources.ApplyResources(this, "$this");
            Name = "LogPanel";
            Controls.SetChildIndex(ListView, 0);
            ((System.ComponentModel.ISupportInitialize)actionList).EndInit();
            ResumeLayout(false);
        }

    }

    public class qvLogPanel : QuickViewPanel<LogListView> { }
}
