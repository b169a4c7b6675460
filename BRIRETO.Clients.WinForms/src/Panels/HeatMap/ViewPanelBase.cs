/*
 * Provides the shared behaviour of heat map panels that list VolatilityState rows: selecting and
 * removing rows, connecting the list to a subscription manager, and saving and restoring settings
 * under an XML element named after the concrete panel type. Column setup, font, CSV export and
 * clipboard export can be redirected to another panel supplied through OverrideActionsSource. When
 * that supplier is absent or returns null, each action falls back to this panel's own base
 * handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Panels.HeatMap.State;
using BRIRETO.Clients.WinForms.Panels.HeatMap.Views;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtListView;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

using static LanguageExt.Prelude;

using IContract = BRIRETO.Api.Contracts.IContract;

namespace BRIRETO.Clients.WinForms.Panels.HeatMap
{
	public abstract class ViewPanelBase<T, TList, TView> : QuickViewPanel<T>, IViewPanel, IColumnSetupListViewContainer
		where T : HeatMapListViewBase<TList, TView>, new()
		where TList : HeatMapListBase, new()
		where TView : HeatMapView, new()
	{
		public VolatilityState SelectedVolatilityState
		{
			get => ListView.SelectedObject;
		}

		public ICollection<VolatilityState> VolatilityStates
		{
			get => ListView.List;
		}

		public ICollection<VolatilityState> SelectedVolatilityStates
		{
			get => ListView.SelectedObjects;
		}

		public event EventHandler EnableAutoWidthChanged;

		protected ViewPanelBase()
		{
			InitializeQuickSearching();

			ListView.HideSelection = true;
		}

        public ICollection<VolatilityState> RemoveSelected()
        {
            // The selection is copied to an array first, so removing rows cannot alter the
            // collection being enumerated; that copy is also what gets returned.
            var states = SelectedVolatilityStates.ToArray();

            foreach (var state in states)
            {
                ListView.List.Remove(state);
            }

            return states;
        }

		public void SetSubscriptionManager(VolatilitySubscriptionManager manager)
		{
			ListView.List.SetSubscriptionManager(manager);
		}

		public override void ReadState(XmlElement state)
		{
			// Saved settings are applied only when an element named after the runtime type is
			// found; otherwise the base settings stay as they are.
			if (TryGetDescendantNode(state, GetType().Name, out var element))
			{
				base.ReadState(element);
			}
		}

		public override void WriteState(XmlWriter state)
		{
			// Wrapping the base output in an element named after the runtime type is what lets
			// ReadState find this panel's settings.
			state.WriteStartElement(GetType().Name);
			base.WriteState(state);
			state.WriteEndElement();
		}

		protected bool TryGetDescendantNode(XmlElement state, string nodeName, out XmlElement node)
		{
			// The XPath search starts at the parent of the given element, so it can match that
			// element itself, a sibling or any deeper node; the first match in document order
			// wins, and a null input gives false.
			node = state?.ParentNode?.SelectSingleNode("descendant::" + nodeName) as XmlElement;

			return node != null;
		}

		public void SetFont()
		{
			fontDialog.Font = PanelFont;

			if (fontDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				SetFont(this, fontDialog.Font);
			}
		}

		public IContract GetSelectedContract()
		{
			// Gives null when no row is selected or the client has no contract for the row's
			// symbol, since ValueUnsafe yields the default value on None.
			var state = Optional(SelectedVolatilityState);

			return state.Bind(s => Optional(BRIRETO.Clients.WinForms.Classes.Global.Global.Client.Contracts.Get(s.Symbol))).ValueUnsafe();
		}

        private Func<IViewPanel> _getActionsSource;

        internal void OverrideActionsSource(Func<IViewPanel> getActionsSource)
        {
            _getActionsSource = getActionsSource;
        }

        private IViewPanel GetActionsSource()
        {
            return _getActionsSource?.Invoke();
        }

        protected override void actColumnSetup_Click(object sender, EventArgs e)
        {
            ExecuteAction(
	            () => base.actColumnSetup_Click(sender, e),
	            ColumnSetup);
        }

		protected override void actEnableAutoWidth_Click(object sender, EventArgs e)
		{
			base.actEnableAutoWidth_Click(sender, e);

			EnableAutoWidthChanged?.Invoke(this, e);
		}

		protected override void actExportCSV_Click(object sender, EventArgs e)
		{
			ExecuteListViewAction(
				() => base.actExportCSV_Click(sender, e),
				lv => lv.ExportToCsvFile());
		}

		protected override void actExportToClipboard_Click(object sender, EventArgs e)
		{
			ExecuteListViewAction(
				() => base.actExportToClipboard_Click(sender, e),
				lv => lv.ExportToCsvClipboard());
		}

		protected override void actFont_Click(object sender, EventArgs e)
		{
            ExecuteAction(
                () => base.actFont_Click(sender, e),
                p => p.SetFont());
        }

        private void ExecuteAction(Action baseAction, Action<IViewPanel> redirected)
        {
            // A redirect target takes precedence over the base handler; for example, after
            // OverrideActionsSource(() => other) the font action opens other's font dialog instead
            // of this panel's.
            var source = GetActionsSource();

            if (source is null)
            {
                baseAction();

                return;
            }

            redirected(source);
        }

        private void ExecuteListViewAction(Action baseAction, Action<IListViewExport> redirected)
        {
            ExecuteAction(
                baseAction,
                s => redirected((s.ListView as IListViewExport)));
        }
	}
}
