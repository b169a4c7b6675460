/*
 * Lists average positions either for one multi-asset account or block, or for every account at
 * once after LoadAll. _multiAssetAob and _showAll choose the mode, and Load or LoadAll sets both.
 * AvgPositionChanged events go through Changed(IPosition), which updates rows for the loaded
 * account or block, or adds plain wrappers in show-all mode.
 */
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Orders.Fills;
using BRIRETO.Api.Orders.States;
using BRIRETO.Api.Positions;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Views.Positions
{
	public class AccountPositionList : PositionList
	{ 
		public AccountPositionList()
		{
            if (Client == null)
				return;

            Client.Accounts.AvgPositionChanged += TalriTia_OnAvgPositionChanged;

			Reload();
		}

        ITalriTia Client { get { return Global.Client; } }

		public override void Dispose()
		{
            if (Client != null)
                Client.Accounts.AvgPositionChanged -= TalriTia_OnAvgPositionChanged;
            base.Dispose();
		}

        void TalriTia_OnAvgPositionChanged(ITalriTia a, PositionChangedEventArgs e)
		{
			Changed(e.ContractPosition);
		}

		public void Changed(IPosition item)
		{
			// For a loaded account or block, two rows may be refreshed: the wrapper found for the
			// position itself and the wrapper found for its contract. Either lookup may return
			// null and is then skipped.
			if (_multiAssetAob != null && _multiAssetAob.ContainsAccount(item.Account))
			{
				IPositionWrapper pos = _multiAssetAob.AvgPositions.GetPosition(item);
				if (pos != null)
					Changed(pos);

				pos = _multiAssetAob.AvgPositions.GetPosition(item.Contract);
				if (pos != null)
					Changed(pos);
			}

			else if (_multiAssetAob == null && _showAll)

				Changed(new OrdinaryPositionWrapper(item));
		}

		IMultiAssetAccountOrBlock  _multiAssetAob = null;
		bool             _showAll = false;

		public IMultiAssetAccountOrBlock Account
		{
			get { return _multiAssetAob; }
			set { Load(value); }
		}

		public void Load(IMultiAssetAccountOrBlock maaob)
		{
			// Loading a specific account or block always leaves show-all mode.
			_showAll = false;

			_multiAssetAob = maaob;

			if (maaob != null)
				Load(maaob.AvgPositions);
			else
				Clear();
		}

		public void LoadAll() // this one won't be detailed
		{
			_multiAssetAob = null;
			_showAll = true;

			// Each account is wrapped as an AccountOrBlock, its wrappers are flattened into one
			// sequence, and the rows are sorted after loading.
			Load(Client.Accounts.Get().
				SelectMany(a=>(new OrdinaryPositionWrappers(new AccountOrBlock(a)))));

			Sort();
		}
	}
}
