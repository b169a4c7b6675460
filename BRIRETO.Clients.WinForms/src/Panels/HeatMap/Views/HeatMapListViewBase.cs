/*
 * Generic list view over a HeatMapListBase and a HeatMapView, forwarding list changes and
 * per-contract updates to virtual no-op hooks for derived views. Dragging rows offers the matching
 * contracts as copy data. StoreSelection and InvokeForSelected let a derived view apply one row's
 * action to the whole selection captured earlier.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api.Internal.Contracts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.ListEventActions;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Panels.HeatMap.Views
{
    using System;
    using State;

    public abstract class HeatMapListViewBase<TList, TView> : ExtEditableListView<VolatilityState, TList, TView>
        where TList : HeatMapListBase, new()
        where TView : HeatMapView, new()
    {
        protected HeatMapListViewBase()
        {
            List.ListChanged += OnListChanged;
            List.ContractVolatilityStateChanged += OnContractVolatilityStateChanged;
        }


        #region [List event handlers]

        protected virtual void OnListChanged(
            BaseExtList<VolatilityState> sender,
            ListEventArgs<VolatilityState> args)
        {
        }

        protected virtual void OnContractVolatilityStateChanged(
            object sender, VolatilityState state, int index)
        {
        }

        #endregion


        #region [View event handlers]

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);

            var contracts =
                from x in SelectedObjects
                select Global.Client.Contracts.Get(x.Symbol) into c
                where c != null
                select c;

            var dragData = ContractsDragData.GetDragData(this, contracts);
            DoDragDrop(dragData, DragDropEffects.Copy);
        }

        #endregion


        #region [Subscription control]

        /// <summary>
        /// Selection saved by StoreSelection. It is consumed and cleared by the next
        /// InvokeForSelected.
        /// </summary>
        private Set<VolatilityState> _storedSelection;

        protected void StoreSelection()
        {
            _storedSelection = new Set<VolatilityState>(SelectedObjects);
        }

        protected void InvokeForSelected(
            VolatilityState reference,
            Action<VolatilityState> action)
        {
            BeginUpdate();
            try
            {
                // Falls back to the current selection when none was stored beforehand.
                if(_storedSelection == null || _storedSelection.Empty)
                    StoreSelection();

                // When the reference row is outside the selection, nothing is applied, and the
                // finally block still clears the stored set.
                if(!_storedSelection.Contains(reference))
                    return;

                foreach(var selected in _storedSelection)
                {
                    action(selected);
                    var index = List.IndexOf(selected);
                    // Reselects each affected row, assuming list indexes match row indexes. Items
                    // no longer in the list are skipped.
                    if(index >= 0)
                        Items[index].Selected = true;
                }
            }
            finally
            {
                EndUpdate();
                // Clearing here means each stored selection is used at most once, even if the
                // action throws.
                _storedSelection = null;
            }
        }

        #endregion


        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                List.ListChanged -= OnListChanged;
                List.ContractVolatilityStateChanged -= OnContractVolatilityStateChanged;
            }
            base.Dispose(disposing);

        }
    }
}
