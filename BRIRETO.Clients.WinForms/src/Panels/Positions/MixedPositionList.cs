using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Positions;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.Filtering.Filters;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtListView;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;


namespace BRIRETO.Clients.WinForms.Panels.Positions
{
    public class MixedPositionList : ExtTreeList<IPositionWrapper>
    {
        private IMultiAssetAccountOrBlock _loadedMaaob;
        private ExternalFilterMode _accountFilterMode;
        private readonly Dictionary<PositionKey, IPositionWrapper> _index = 
            new Dictionary<PositionKey, IPositionWrapper>();
        private readonly SortedList<IContract, int> _orphanedDetails =
            new SortedList<IContract, int>();

        public MixedPositionList()
            : base(item => item.Parent, true)
        {
            UpdateFilter();
        }
        public ExternalFilterMode AccountFilterMode
        {
            get => _accountFilterMode;
            set
            {
                _accountFilterMode = value;
                UpdateFilter();
            }
        }

        private void UpdateFilter()
        {
            var accountFilter = (_accountFilterMode == ExternalFilterMode.Selected || 
                                 AccountFilterMode == ExternalFilterMode.FilteredOrSelected)
                ? new PositionAccountFilter(new OrderListPanel.AccountOrBlockTrackedFilter(Hub.Accounts.SelectedMultiAssetAob))
                : new PositionAccountFilter(new NoFilter<IAccount>());
            Filter = new AndFilter<IPositionWrapper>(accountFilter, new MixedPositionFilter());
        }

        private class MixedPositionFilter : Filter<IPositionWrapper>
        {
            public override bool Test(IPositionWrapper item)
            {
                return true;
            }
        }

        /// <summary>
        /// This method is the entry point to the list: positions from MMD
        /// enter the list here.
        /// </summary>
        internal void Changed(IAccount account, IPosition pos, bool isDetailed)
        {
            // preliminary filters - we act only on loaded accounts
            if (!IsLoadedAccount(pos.Account)) return;

            if (isDetailed)
                DetailedChanged(pos);
            else
                AverageChanged(pos);
        }


        private void DetailedChanged(IPosition detailedPosition)
        {
            // detailed positions are not shown for allocation blocks
            var blockAob = _loadedMaaob.GetAob(detailedPosition.Contract.GetAssetClass())
                .Where(aob => aob.IsBlock);
            if (blockAob.IsSome)
                return;

            var key = new PositionKey(detailedPosition);
            if (_index.TryGetValue(key, out var wrap))
            {
                // position is already in the index -> update it
                Changed(wrap);
            }
            else
            {
                // position is not in the index --> to which average pos
                // does it belong?

                var oAvgPos = detailedPosition.Account.AvgPositions.Lookup(detailedPosition.Contract) // <--- find avg position
                    .Bind(avgPos => _index.Lookup(new PositionKey(avgPos))); // <--- find whether this avg. is already in index

                oAvgPos.Match(
                    Some: avgPosWrapper =>
                    {
                        // avg position is in the list --> add detailed pos. and notify
                        Changed(AddDetailed(detailedPosition, avgPosWrapper));
                    },
                    None: () =>
                    {
                        // neither detailed pos. nor associated average pos are in the list -> store the position
                        _orphanedDetails[detailedPosition.Contract] = 0;
                    });
            }
        }


        /// <summary>
        /// This method is called by Changed() when position is of average kind.
        /// </summary>
        private void AverageChanged(IPosition avgPos)
        {
	        var reorderList = false;
			// first find whether average is in the index.
            IPositionWrapper avgPosWrapper;
            if (_index.TryGetValue(new PositionKey(avgPos), out avgPosWrapper))
            {
				// average is in the index -> notify the list
				var orgCount = Count;
				Changed(avgPosWrapper);
				if (Count != orgCount)
					reorderList = true;
            }
            else
            {
                // average IS NOT in the index -> add it
	            avgPosWrapper = AddAverage(avgPos);
                Changed(avgPosWrapper);
            }

            // now check the "orphaned details" and if there are some orphaned
            // details that belong to the key of our loaded average, then make them 
            // visible: 1) remove record from orphans, 2) readd detailed and notify 
            if (_orphanedDetails.ContainsKey(avgPos.Contract))
            {
				reorderList = true;
	            _orphanedDetails.Remove(avgPos.Contract);
            }

            if (reorderList)
            {
                // re-add detailed positions
                var dps = avgPos.Account.DetailedPositions[avgPos.Contract];
                if (dps != null)
                    foreach (var dp in dps)
                    {
	                    // calls this method again
						DetailedChanged(dp); // <--- recursion
                    }
            }

            // finally reset the average
            avgPosWrapper.Reset();

			// make parent visible again
			if (avgPosWrapper.Parent != null)
				Changed(avgPosWrapper.Parent);
		}


        /// <summary>
        /// Adds detailed position to the index.
        /// </summary>
        /// <param name="detailedPosition">Detailed position.</param>
        /// <param name="avgPosWrapper">Detailed's own average position.</param>
        /// <returns>Wrapper around the detailed position.</returns>
        private IPositionWrapper AddDetailed(IPosition detailedPosition, IPositionWrapper avgPosWrapper)
        {
            var ret = new OrdinaryPositionWrapper(detailedPosition, avgPosWrapper);
            _index.Add(new PositionKey(detailedPosition), ret);
            return ret;
        }

        private IPositionWrapper AddAverage(IPosition avgPos)
        {
			// add average or AB position
			var posWrapper = CreateAvgPosWrapper(avgPos);
            _index.Add(new PositionKey(avgPos), posWrapper);

	        return posWrapper;
		}

        private IPositionWrapper CreateAvgPosWrapper(IPosition avgPos)
        {
            var aob = _loadedMaaob.GetAob(avgPos.Contract.GetAssetClass()).ValueUnsafe();

            // if aob is not AB --> no allocations --> return ordinary wrapper
            if (aob.AllocationBlock?.Items[avgPos.Account.ID] == null)
                return new OrdinaryPositionWrapper(avgPos);

            // The allocation block position is the parent of the account's average position.
            // It is shared by all accounts of the block, so reuse the indexed one or create it.

            var posKey = new PositionKey(aob.Spec, avgPos.Contract);
            if (!_index.TryGetValue(posKey, out var abWrapper))
            {
                // create new asset block wrapper
                var abPos = aob.AllocationBlock.AvgPositions[avgPos.Contract];
                if (abPos == null)
                    return new OrdinaryPositionWrapper(avgPos);
                abWrapper = new ABPositionWrapper(aob, abPos);
                _index.Add(posKey, abWrapper);
            }

            return new OrdinaryPositionWrapper(avgPos, abWrapper); 
        }

        private bool IsLoadedAccount(IAccount account)
        {
            return _loadedMaaob != null && _loadedMaaob.ContainsAccount(account);
        }

        /// <summary>
        /// Reloads content of the list based on _loadedMaaob state.
        /// </summary>
        public override void Reload()
        {
            if (_loadedMaaob != null)
                LoadPositions(_loadedMaaob);
        }

        internal void LoadPositions(IMultiAssetAccountOrBlock account)
        {
            if (account == null)
                return;

            _loadedMaaob = account;
            _index.Clear();
            _orphanedDetails.Clear();

            foreach (var aob in account.AccountOrBlocks)
            {
                if (aob.Account != null)
                {
                    foreach (var avgPos in aob.Account.AvgPositions.Values)
                    {
                        var avgWrap = AddAverage(avgPos);
                        var detPos = aob.Account.DetailedPositions[avgPos.Contract];
                        if (detPos != null)
                            foreach (var dp in detPos)
                                AddDetailed(dp, avgWrap);
                    }
                }
                else
                {
                    // AllocationBlock
                    foreach (IAllocationBlockItem idd in aob.AllocationBlock.Items.Values)
                        foreach (var avgPos in idd.Account.AvgPositions.Values)
                            AddAverage(avgPos);
                }
            }
            
            Load(_index.Values);
        }

        private class PositionKey
        {
            private readonly string _key;
            private readonly IPosition _position;

            public PositionKey(IPosition position)
            {
                _position = position;
                _key = (position.IsDetailed ? "Det" : "Avg") + 
                       ": " + position.Account.Spec + " " + position.Contract.Symbol;
            }

            public PositionKey(string spec, IContract abContract)
            {
                _key = " AB: " + spec + " " + abContract.Symbol;
            }

            public override string ToString()
            {
                return _key;
            }

            public override int GetHashCode()
            {
                return _key.GetHashCode();
            }

            public override bool Equals(object obj)
            {
                if (!(obj is PositionKey pk))
                    return false;

                return (_position == null || pk._position == null) ? 
                    _key.Equals(obj.ToString()) : _position.Equals(pk._position);
            }
        }

    }
}
