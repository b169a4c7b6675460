/*
 * Lists the positions of an allocation block for display: optionally each individual position,
 * then the block's aggregated average positions. Individual positions go through the inherited
 * wrapper cache, while aggregated ones are wrapped anew each time.
 */
using System.Collections.Generic;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Positions;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Tools.Comparers;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Clients.WinForms.Classes.PositionWrappers
{
  public class ABPositionListWrapper : OrdinaryPositionWrappers
  {
    private readonly bool _onlySummary;

    public ABPositionListWrapper(IAccountOrBlock accountOrBlock, bool onlySummary) : base(accountOrBlock)
    {
      _onlySummary = onlySummary;
    }

    public override IPositionWrapper GetPosition(IContract contract)
    {
      // Looks the contract up in the block's average positions. When none is found, ValueUnsafe
      // yields null.
      return AccountOrBlock.AllocationBlock.AvgPositions.Lookup(contract).Map(position => new ABPositionWrapper(AccountOrBlock, position)).ValueUnsafe();
    }

    public override IEnumerator<IPositionWrapper> GetEnumerator()
    {
      // Enumeration is lazy, so the block's positions are read when the caller iterates, not when
      // the list is built.
      if (!_onlySummary)
      {
        foreach (var position in AccountOrBlock.AllocationBlock.GetIndividualAvgPositions())
        {
          yield return Get(position);
        }
      }

      foreach (var avgPosition in AccountOrBlock.AllocationBlock.GetAggregatedAvgPositions())
      {
        yield return new ABPositionWrapper(AccountOrBlock, avgPosition);
      }
    }
  }
}
