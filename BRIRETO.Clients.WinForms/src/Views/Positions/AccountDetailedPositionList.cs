/*
 * Lists the detailed positions of one multi-asset account or block, optionally narrowed to a
 * single contract, and keeps them current from the client's DetailedPositionChanged event. Load
 * stores the account or block and either loads the filtered positions or clears the list. Setting
 * Contract reloads with the stored account or block.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Positions;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.WinForms.Views.Positions
{
    public class AccountDetailedPositionList : PositionList
    { 
		IContract      _contract;
		IMultiAssetAccountOrBlock _multiAssetAob = null;

        /// <summary>
        /// Rows are ordered with the shared DetailPositionComparer instance.
        /// </summary>
        public AccountDetailedPositionList() : base(Singleton<DetailPositionComparer>.Instance) 
        {
			if (Client == null)
				return;

            Client.Accounts.DetailedPositionChanged += TalriTia_OnDetailedPositionChanged;

			Reload();
        }

		public IContract Contract
		{
			get { return _contract; }
			set { _contract = value; Load(_multiAssetAob); }
		}

        ITalriTia Client { get { return Global.Client; } }

		/// <summary>
		/// A position is kept only if it is flagged as detailed and, when a Contract is set, only
		/// if its contract ID matches; with no Contract, every detailed position passes.
		/// </summary>
		IEnumerable<IPositionWrapper> Positions => Optional(_multiAssetAob).Bind(a=>a.DetailedPositions.Where(
				pos=> pos.IsDetailed && (Contract == null || pos.Contract.ID == Contract.ID)));

		public override void Dispose()
		{
			if (Client != null)
                Client.Accounts.DetailedPositionChanged -= TalriTia_OnDetailedPositionChanged;
			base.Dispose();
		}

		public void Changed(IPosition position)
		{
			// A null position triggers a full Reload instead of a single-row update.
			if (position == null)
			{
				Reload();
				return;
			}

			// The raw position is mapped to its wrapper through the account's DetailedPositions,
			// and a null result is dropped by the override below.
			if (_multiAssetAob.ContainsAccount(position.Account))
				Changed(_multiAssetAob.DetailedPositions.GetPosition(position));
		}

		public override void Changed(IPositionWrapper item)
		{
			if (item != null)
				base.Changed(item);
		}

		public void Load(IMultiAssetAccountOrBlock multiAssetAob)
		{
			_multiAssetAob = multiAssetAob;

			if (multiAssetAob != null)
				Load(Positions);

			else
				base.Clear();

		}

        void TalriTia_OnDetailedPositionChanged(ITalriTia a, PositionChangedEventArgs e)
		{
			// Events for accounts outside the loaded account or block are ignored, as are all
			// events while nothing is loaded.
			if (_multiAssetAob != null && _multiAssetAob.ContainsAccount(e.Account))
				Changed(e.ContractPosition);
		}
	}

}
