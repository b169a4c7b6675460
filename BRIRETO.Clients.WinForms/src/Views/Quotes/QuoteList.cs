/*
 * Holds contract and header rows for a quotes view and routes price updates to the rows they
 * affect. A map from contract to row indexes, with each leg of a compound contract mapped to the
 * compound's row, is rebuilt whenever a list-wide change is raised outside a price update. Price
 * events use that map to add the price to each row's tracker and raise per-row changes while a
 * counter blocks the rebuild. Sorting keeps header rows in place and orders only the rows between
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Utils;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Views.Contracts;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.ListEventActions;
using BRIRETO.Utils.Interlocked;

namespace BRIRETO.Clients.WinForms.Views.Quotes
{
    public class QuoteList : BaseExtList<ContractOrHeader>
    {
        protected bool PitUpdate;

        /// <summary>
        /// A contract in two rows has both indexes; compound contracts are not keys themselves,
        /// only their legs.
        /// </summary>
        private readonly IDictionary<IContract, List<int>> _contractUpdateIndexes = new Dictionary<IContract, List<int>>();

        /// <summary>
        /// Nonzero only while a price update raises a row change, so QuoteList_ListChanged leaves
        /// the map alone then.
        /// </summary>
        private readonly InterlockedCounter _suppressListChanged = new InterlockedCounter();

        public QuoteList() 
            : base(new NormalListEventActionDispatcher<ContractOrHeader>())
        {
            // Hooked up before the price subscription, so list-wide changes keep the index map in
            // step with the rows.
            ListChanged += QuoteList_ListChanged;

            if (Client != null)
            {
                Client.Subscriptions.Price.PriceChanged += TalriTia_OnPriceChanged;
                Global.GlobalConfig.QuoteCustomPriceFormat.Changed += QuoteCustomPriceFormat_Changed;
            }
        }
        private ITalriTia Client => Global.Client;

        private void QuoteCustomPriceFormat_Changed(
            object sender, Classes.CustomPriceFormatEventArgs e)
        {
            if (e.ContractPriceFormat == null)
            {
                RaiseListChanged();
            }
            else
            {
                Changed(new ContractOrHeader(e.ContractPriceFormat.Contract));
            }
        }

        public override void Dispose()
        {
            if (Client != null)
            {
                Client.Subscriptions.Price.PriceChanged -= TalriTia_OnPriceChanged;
                Global.GlobalConfig.QuoteCustomPriceFormat.Changed -= QuoteCustomPriceFormat_Changed;
            }
            base.Dispose();
        }

        public void SetContract(int indx, ContractOrHeader contract)
        {
            this[indx] = contract;
        }

        /// <summary>
        /// A position past the end appends; with Count 5 and position 9 the item lands at index 5.
        /// Replacing raises a list-wide change, which rebuilds the index map.
        /// </summary>
        public void AddOrUpdate(ContractOrHeader item, int position)
        {
            if (position < Count)
            {
                SetContract(position, item);
                RaiseListChanged();
            }
            else
            {
                Add(item);
            }
        }

        /// <summary>
        /// Needs indx of at least 1; the row swap raises two row changes.
        /// </summary>
        public void MoveUp(int indx)
        {
            var tmp = this[indx];
            this[indx] = this[indx - 1];
            this[indx - 1] = tmp;
            RaiseItemChanged(indx, this[indx], false);
            RaiseItemChanged(indx - 1, this[indx - 1], false);
        }

        public void MoveDown(int indx)
        {
            var tmp = this[indx];
            this[indx] = this[indx + 1];
            this[indx + 1] = tmp;
            RaiseItemChanged(indx, this[indx], false);
            RaiseItemChanged(indx + 1, this[indx + 1], false);
        }

        private void TalriTia_OnPriceChanged(ITalriTia client, PriceChangedEventArgs e)
        {
            if (PitUpdate || ((e.Price.Hidden == false) && (e.Price.PnLOnly == false)))
            {
                // Contracts not in the map are ignored; a compound row receives the prices of each
                // of its legs.
                _contractUpdateIndexes.Lookup(e.Contract).IfSome(indexes =>
                {
                    foreach (var i in indexes)
                    {
                        var item = this[i];
                        item.Tracker.AddPrice(e.Price);
                        // The try/finally returns the counter to zero even if ChangedAt throws;
                        // without it the map would never be rebuilt again.
                        _suppressListChanged.Increment();
                        try
                        {
                            ChangedAt(i, item);
                        }
                        finally
                        {
                            _suppressListChanged.Decrement();
                        }
                    }
                });
            }
        }

        private void QuoteList_ListChanged(BaseExtList<ContractOrHeader> sender, ListEventArgs<ContractOrHeader> args)
        {
            if (!_suppressListChanged.Zero)
            {
                return;
            }

            // Rebuilt from scratch: null and header rows are skipped and compound contracts expand
            // to their legs. Rows [header, compound of A and B, A] give A: [1, 2] and B: [1].
            _contractUpdateIndexes.Clear();
            this.Select((contractOrHeader, index) => (contractOrHeader, index))
                .Where(pair => pair.contractOrHeader != null && pair.contractOrHeader.IsContract)
                .Select(pair => (pair.contractOrHeader.Contract, pair.index))
                .SelectMany(pair =>
                {
                    if (!pair.Item1.IsCompound)
                    {
                        return pair.Yield();
                    }

                    return pair.Item1.Legs.Select(l => (l.Contract, pair.Item2));
                })
                .ForEach(pair =>
                {
                    // Rows are visited in order, so each index list is ascending.
                    _contractUpdateIndexes.Lookup(pair.Item1, () => new List<int>()).Add(pair.Item2);
                });
        }

        public override void Changed(ContractOrHeader item)
        {
            // The format handler passes a new ContractOrHeader, so a match there depends on how
            // ContractOrHeader compares for equality.
            var indx = IndexOf(item);
            if (indx >= 0)
            {
                ChangedAt(indx, item);
            }
        }

        /// <summary>
        /// Each header closes a group: the rows before it are sorted and the header follows them,
        /// and rows after the last header are sorted at the end. For example, [c3, c1, H, c5, c2]
        /// becomes [c1, c3, H, c2, c5]. Null rows are sorted with their group.
        /// </summary>
        public override void Sort(IComparer<ContractOrHeader> comparer)
        {
            if (Count < 2)
            {
                return;
            }

            var result = new List<ContractOrHeader>(Count);
            var unsorted = new List<ContractOrHeader>(Count);

            foreach (var item in this)
            {
                if (item != null && item.IsHeader)
                {
                    unsorted.Sort(comparer);
                    unsorted.Add(item);
                    result.AddRange(unsorted);
                    unsorted.Clear();
                }
                else
                {
                    unsorted.Add(item);
                }
            }

            Clear();
            AddRange(result);

            unsorted.Sort(comparer);
            AddRange(unsorted);

            // The counter is zero here, so this notification also rebuilds the index map for the
            // new row order.
            RaiseListChanged(true);
        }
    }
}
