/*
 * Enumerates the detailed positions of an account, or of its allocation block when the account is
 * null, each wrapped in a new OrdinaryPositionWrapper. Nothing is cached, so every enumeration and
 * every GetPosition call builds fresh wrappers.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Positions;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Tools.Comparers;

namespace BRIRETO.Clients.WinForms.Classes.PositionWrappers
{
  public class OrdinaryDetailedPositionWrappers : IPositionWrappers
  {
    private readonly IAccountOrBlock _accountOrBlock;

    public OrdinaryDetailedPositionWrappers(IAccountOrBlock accountOrBlock)
    {
      _accountOrBlock = accountOrBlock;
    }

    /// <summary>
    /// Always returns null, so this collection offers no lookup by contract.
    /// </summary>
    public IPositionWrapper GetPosition(IContract contract)
    {
      return null;
    }

    public  IPositionWrapper GetPosition(IPosition position)
    {
      return new OrdinaryPositionWrapper(position);
    }

    protected virtual IEnumerable<IPositionWrapper> GetEnumeration()
    {
      // The block's detailed positions are taken whole, while the account's are filtered on
      // IsDetailed. Values holds groups, which SelectMany flattens.
      if (_accountOrBlock.Account == null)
      {
        return _accountOrBlock.AllocationBlock.DetailedPositions.Values.SelectMany(x => x).Select(Get);
      }

      return _accountOrBlock.Account.DetailedPositions.Values.SelectMany(x => x)
                            .Where(pos => pos.IsDetailed)
                            .Select(Get);
    }

    private IPositionWrapper Get(IPosition pos)
    {
      return new OrdinaryPositionWrapper(pos);
    }

    public IEnumerator<IPositionWrapper> GetEnumerator()
    {
      return GetEnumeration().GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumeration().GetEnumerator();
    }
  }
}
