/*
 * Holds accounts or allocation blocks by asset class and acts as one selection across them. SetAob
 * keeps the newest entry first. When a universal entry replaces the others, it sets the
 * non-universal entries aside in a hidden list so they can return when a specific class is set
 * again. GetAob routes each lookup to the entry for an asset class, and the nested Positions views
 * route position queries the same way. Equality, hashing and ToString all use the joined entry
 * strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Balances;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Positions;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.WinForms.Classes.AllocationBlocks
{
  public class MultiAssetAccountOrBlock : IMultiAssetAccountOrBlock
  {
    /// <summary>
    /// When false, Clone returns an empty instance, so Get ends up holding only the account or
    /// block passed in.
    /// </summary>
    public static bool SupportMultiAssetAccounts = true;

    /// <summary>
    /// Active entries, front to back; SetAob inserts at index 0, so the latest entry is the first
    /// one GetAob finds.
    /// </summary>
    readonly List<IAccountOrBlock>
      _aobs = new List<IAccountOrBlock>();

    /// <summary>
    /// Non-universal entries set aside when a universal one was set; SetAob with a specific class
    /// appends back any whose exact class is missing from the active list.
    /// </summary>
    readonly List<IAccountOrBlock>
      _hiddenAobs = new List<IAccountOrBlock>();

    readonly Positions _averagePositions;
    readonly Positions _detailedPositions;
    readonly Positions _summaryPositions;

    /// <summary>
    /// The three views share this instance and read _aobs on each enumeration, so they reflect
    /// later SetAob calls.
    /// </summary>
    public MultiAssetAccountOrBlock()
    {
      _detailedPositions = new Positions(this, Positions.Mode.Detailed);
      _averagePositions = new Positions(this, Positions.Mode.Average);
      _summaryPositions = new Positions(this, Positions.Mode.Summary);
    }

    public IEnumerable<IAccountOrBlock> AccountOrBlocks => _aobs;

    public Option<IAccountOrBlock> First => _aobs.HeadOrNone();

    ITalriTia Client => Global.Global.Client;

    public IPositionWrappers DetailedPositions => _detailedPositions;
    public IPositionWrappers AvgPositions => _averagePositions;
    public IPositionWrappers SummaryPositions => _summaryPositions;

    public static IMultiAssetAccountOrBlock Get(IAccount account) => 
      account == null ? null : Get(new AccountOrBlock(account));

    /// <summary>
    /// Starts from a copy of the currently selected multi-asset selection, or from an empty one,
    /// and replaces the entry for the item's asset class; the selected instance itself is left
    /// unchanged.
    /// </summary>
    public static IMultiAssetAccountOrBlock Get(IAccountOrBlock aob)
    {
      if (aob == null) return null;

      var multiAob = (Hub.Accounts.SelectedMultiAssetAob.Value?.Clone()
                      ?? new MultiAssetAccountOrBlock());
      multiAob.SetAob(aob.GetAssetClass(), aob);
      return multiAob;
    }


    /// <summary>
    /// For a specific class an exact class match wins, otherwise the first entry whose flags
    /// overlap it is taken. For All, the first entry sharing any flag with All is returned. Returns
    /// None when nothing matches.
    /// </summary>
    public Option<IAccountOrBlock> GetAob(AssetClasses assetClass)
    {
      if (assetClass != AssetClasses.All)
      {
        return _aobs.OptionFind(aob => aob.GetAssetClass() == assetClass)
          .OrElse(() => _aobs.OptionFind(aob => (aob.GetAssetClass() & assetClass) != 0));
      }
      else
      {
        return _aobs.OptionFind(aob => (aob.GetAssetClass() & assetClass) != 0);
      }
    }

    public void SetAob(AssetClasses assetClass, IAccountOrBlock accountOrBlock)
    {
      // Before a universal entry replaces the list, the non-universal entries are saved as hidden;
      // if there are none, the previous hidden list is kept.
      if (assetClass == AssetClasses.All)
      {
        _aobs.FindAll(account => account.GetAssetClass() != AssetClasses.All)
          .ThenIfAny(nonuniversal =>
            {
              _hiddenAobs.Clear();
              _hiddenAobs.AddRange(nonuniversal);
            }
          );
      }
      // Removes every entry overlapping the class, so an entry covering several flags is dropped
      // even when only one of them is being set.
      _aobs.RemoveAll(aob => (aob.GetAssetClass() & assetClass) != 0);
      _aobs.Insert(0, accountOrBlock);
      // Example: hidden holds a Futures entry and an Options entry, and Futures is set. The hidden
      // Futures entry stays out because the new entry already has that class. The Options entry is
      // appended if no active entry has exactly the Options class.
      if (assetClass != AssetClasses.All)
      {
        var currentAssets = _aobs.Select(x => x.GetAssetClass()).ToList();
        _aobs.AddRange(_hiddenAobs.FindAll(x => currentAssets.IndexOf(x.GetAssetClass()) == -1));
      }
    }

    public IMultiAssetAccountOrBlock Clone()
    {
      var clone = new MultiAssetAccountOrBlock();

      if (SupportMultiAssetAccounts)
      {
        clone._aobs.AddRange(_aobs);
        clone._hiddenAobs.AddRange(_hiddenAobs);
      }

      return clone;
    }

    /// <summary>
    /// Two instances are equal when their entries print the same text in the same order;
    /// GetHashCode uses the same string, so the two stay consistent.
    /// </summary>
    public override bool Equals(object obj) => obj != null && ToString() == obj.ToString();

    public override int GetHashCode() => ToString().GetHashCode();

    public override string ToString() => string.Join(", ", _aobs.Select(aob => aob.ToString()));

    public string ToSpecs() => string.Join(", ", _aobs.Select(aob => aob.Spec));

    /// <summary>
    /// True only when the entry chosen for the item's asset class has the same Spec as the item.
    /// </summary>
    public bool Test(IAccountOrBlock item) =>
      item != null && GetAob(item.GetAssetClass()).Where(aob => aob.Spec == item.Spec).IsSome;

    internal void Add(IAccountOrBlock aOb) => SetAob(aOb.GetAssetClass(), aOb);

    public int GetMinQty(AssetClasses assetClass) => 
      GetAob(assetClass).Map(aob => aob.MinQty).IfNone(1);

    /// <summary>
    /// Without a contract, the total lots of the draft's allocation block are used, or 1 if there
    /// is no block. With a contract, the minimum of the entry for its asset class is used, also 1
    /// when none is found.
    /// </summary>
    public int GetMinQty(UIOrderDraft orderDraft) =>
      orderDraft.Contract == null
        ? orderDraft.AllocationBlock.Map(ab => ab.TotalLots()).IfNone(1)
        : GetMinQty(orderDraft.Contract.GetAssetClass());

    /// <summary>
    /// Builds a new instance from the resolved entries and drops those GetAccount cannot resolve;
    /// the hidden list is not carried over.
    /// </summary>
    public IMultiAssetAccountOrBlock RefreshAB()
    {
      var updatedMAoB = new MultiAssetAccountOrBlock();

      foreach (var aOb in this.AccountOrBlocks)
      {
        var updatedAOB = GetAccount(aOb);
        if (updatedAOB != null) updatedMAoB._aobs.Add(updatedAOB);
      }

      return updatedMAoB;
    }

    /// <summary>
    /// Resolution order: an entry that already has an Account is returned as is. Otherwise a
    /// template found by Spec is created as a block. Otherwise the first client account with
    /// exactly the same asset class is used, and null is returned when none matches.
    /// </summary>
    IAccountOrBlock GetAccount(IAccountOrBlock aOb)
    {
      if (aOb.Account != null) return aOb;
      var abTemplate = Client.Allocation.Get(aOb.Spec);
      if (abTemplate != null) return new AccountOrBlock(Client.Allocation.Create(abTemplate));

      var aobAssetClass = aOb.GetAssetClass();
      foreach (var account in Client.Accounts.Get())
      {
        if (account.GetAssetClass() == aobAssetClass) return new AccountOrBlock(account);
      }

      return null;
    }

    /// <summary>
    /// Flattens the chosen mode's position wrappers of every entry in list order.
    /// </summary>
    class Positions : IPositionWrappers
    {
      readonly MultiAssetAccountOrBlock _multiAssetAob;
      readonly Mode _mode;

      public Positions(MultiAssetAccountOrBlock multiAssetAob, Mode mode)
      {
        _multiAssetAob = multiAssetAob;
        _mode = mode;
      }

      IEnumerable<IPositionWrapper> Underlying => 
        _multiAssetAob._aobs.SelectMany(GetChild);

      public IEnumerator<IPositionWrapper> GetEnumerator() => Underlying.GetEnumerator();

      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() =>
        Underlying.GetEnumerator();

      IPositionWrappers GetChild(IAccountOrBlock aob)
      {
        switch (_mode)
        {
          case Mode.Average: return aob.AvgPositions;
          case Mode.Detailed: return aob.DetailedPositions;
          case Mode.Summary: return aob.SummaryPositions;
          default: return null;
        }
      }

      /// <summary>
      /// Routes to the entry for the contract's asset class; ValueUnsafe yields null when there is
      /// no such entry.
      /// </summary>
      public IPositionWrapper GetPosition(IContract contract) =>
        _multiAssetAob.GetAob(contract.GetAssetClass())
          .Map(aob => GetChild(aob).GetPosition(contract))
          .ValueUnsafe();
      
      /// <summary>
      /// Same routing as above, keyed by the position's contract.
      /// </summary>
      public IPositionWrapper GetPosition(IPosition position) =>
        _multiAssetAob.GetAob(position.Contract.GetAssetClass())
          .Map(aob => GetChild(aob).GetPosition(position))
          .ValueUnsafe();

      public enum Mode
      {
        Average,
        Detailed,
        Summary
      }
    }
  }
}
