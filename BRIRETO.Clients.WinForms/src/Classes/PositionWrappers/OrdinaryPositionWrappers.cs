/*
 * Wraps an account's average positions and caches one wrapper per position, so repeated lookups
 * and enumerations hand back the same wrapper objects. Subclasses reuse the cache through Get and
 * replace the enumeration.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Positions;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Tools.Comparers;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Clients.WinForms.Classes.PositionWrappers
{
  public class OrdinaryPositionWrappers : IPositionWrappers
  {
    /// <summary>
    /// The cache key is contract plus account ID. A later position object with the same contract
    /// and account gets the wrapper made for the first one.
    /// </summary>
    protected SortedList<IPosition, IPositionWrapper> Ordinaries = new SortedList<IPosition, IPositionWrapper>(Comparer<IPosition>.Create((x, y) =>
    {
      var compareContracts = Singleton<ContractComparer>.Instance.Compare(x.Contract, y.Contract);
      if (compareContracts != 0)
      {
        return compareContracts;
      }
      return x.Account.ID.CompareTo(y.Account.ID);
    }));

    public OrdinaryPositionWrappers(IAccountOrBlock accountOrBlock)
    {
      AccountOrBlock = accountOrBlock;
    }

    protected IAccountOrBlock AccountOrBlock { get; }

    public virtual IPositionWrapper GetPosition(IContract contract)
    {
      // Requires a non-null Account. When the contract has no average position, ValueUnsafe yields
      // null and Get returns null.
      return Get(AccountOrBlock.Account.AvgPositions.Lookup(contract).ValueUnsafe());
    }

    public IPositionWrapper GetPosition(IPosition position)
    {
      return Get(position);
    }
    
    protected IPositionWrapper Get(IPosition pos)
    {
      if (pos == null)
      {
        return null;
      }
      // The first request creates and stores the wrapper, and later requests return it.
      if (Ordinaries.TryGetValue(pos, out var ordinary))
      {
        return ordinary;
      }
      var newOrdinary = new OrdinaryPositionWrapper(pos);
      Ordinaries.Add(pos, newOrdinary);
      return newOrdinary;
    }

    protected virtual IEnumerable<IPositionWrapper> GetEnumeration()
    {
      // Select is lazy, so wrappers are created or fetched as the caller iterates.
      return AccountOrBlock.Account.AvgPositions.Values.Select(Get);
    }

    public virtual IEnumerator<IPositionWrapper> GetEnumerator()
    {
      return GetEnumeration().GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumeration().GetEnumerator();
    }
  }
}
