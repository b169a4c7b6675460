/*
 * Groups account-or-block selections by asset class, so a different target can be held for each
 * AssetClasses value. Targets are read through GetAob and written through SetAob. The group also
 * offers combined position views, a minimum quantity per asset class or per order draft, and a
 * spec string.
 */
#region Usings

using System.Collections.Generic;

using LanguageExt;
using LanguageExt.SomeHelp;

using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;

#endregion

namespace BRIRETO.Clients.WinForms.Classes.AllocationBlocks
{
	public interface IMultiAssetAccountOrBlock
	{
		IEnumerable<IAccountOrBlock> AccountOrBlocks { get; }

		IMultiAssetAccountOrBlock RefreshAB();
		/// <summary>
		/// This is a LanguageExt Option, so an empty selection gives None instead of null; GetAob
		/// behaves the same way for an asset class with no target.
		/// </summary>
		Option<IAccountOrBlock> First { get; }

		int GetMinQty(AssetClasses assetClass);
		int GetMinQty(UIOrderDraft orderDraft);

		IPositionWrappers DetailedPositions { get; }
		IPositionWrappers AvgPositions { get; }
		IPositionWrappers SummaryPositions { get; }

		string ToSpecs();

		bool Test(IAccountOrBlock item);

		Option<IAccountOrBlock> GetAob(AssetClasses assetClass);
		void SetAob(AssetClasses assetClass, IAccountOrBlock accountOrBlock);

		IMultiAssetAccountOrBlock Clone();
	}
}
