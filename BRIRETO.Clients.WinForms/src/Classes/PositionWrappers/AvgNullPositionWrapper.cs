/*
 * Presents a position for an account or block and a contract, whether or not such a position
 * exists yet. Each value is read from the position found through the account's average positions.
 * When there is none, it falls back to zero, a null VolPrice, the contract's own data or an empty
 * fill list. Equality, hashing and sorting use the contract and account, then the position itself.
 * The lookup runs on every member read, so the wrapper follows the current position rather than
 * holding one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Fills;
using BRIRETO.Api.Positions;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Api.Values;
using BRIRETO.Clients.WinForms.Classes.Tools.Comparers;
using LanguageExt;

namespace BRIRETO.Clients.WinForms.Classes.PositionWrappers
{

  public class AvgNullPositionWrapper : IPositionWrapper
  {
    protected readonly IContract _Contract;
    protected readonly IAccountOrBlock IAccountOrBlock;

    public AvgNullPositionWrapper(IAccountOrBlock account, IContract contract)
    {
      _Contract = contract;
      IAccountOrBlock = account;
    }

    /// <summary>
    /// Read afresh on each access through the position contract, and null when the account has no
    /// position for it.
    /// </summary>
    protected IPositionWrapper Position => IAccountOrBlock.AvgPositions.GetPosition(_Contract.PositionContract);

    public double CurrencyCostBasis => Position?.CurrencyCostBasis ?? 0d;
    public double CostBasis => Position?.CostBasis ?? 0d;

    public double CurrencyMarketValue => Position?.CurrencyMarketValue ?? 0d;

    public double MarketValue => Position?.MarketValue ?? 0d;

    public override bool Equals(object obj)
    {
      var nd = obj as AvgNullPositionWrapper;
      if (nd == null)
      {
        return false;
      }

      return _Contract.Equals(nd.Contract) && Account.Equals(nd.Account) && (
               (Position == null && nd.Position == null) ||
               (Position != null && Position.Equals(nd.Position)));
    }

    public override int GetHashCode()
    {
      // Sums the contract and account hashes, in line with the contract and account check in
      // Equals.
      return _Contract.GetHashCode() + IAccountOrBlock.GetHashCode();
    }


    /// <summary>
    /// ToList gives a new list on each read. Without a position, an empty list is returned.
    /// </summary>
    public IReadOnlyList<IPositionFill> Fills => Position?.Fills.ToList()?? new List<IPositionFill>();

    public IAccountOrBlock Account => IAccountOrBlock;

    public IContract Contract => _Contract;

    public IContract PositionContract
    {
      get { return Position == null ? Contract.PositionContract : Position.PositionContract; }
    }


    public double RealizedCommissions => Position?.RealizedCommissions ?? 0d;

    public double OpenCommissions => Position?.OpenCommissions ?? 0d;

    public VolPrice Long => Position == null ? VolPriceFactory.CreateNull() : Position.Long;

    public VolPrice Short => Position == null ? VolPriceFactory.CreateNull() : Position.Short;
    public VolPrice Net => Position == null ? VolPriceFactory.CreateNull() : Position.Net;
    public VolPrice Prev => Position == null ? VolPriceFactory.CreateNull() : Position.Prev;

    public double CurrencyNetGain => Position?.CurrencyNetGain ?? 0d;

    public double NetGain => Position?.NetGain ?? 0d;

    public double CurrencyOTE => Position?.CurrencyOTE ?? 0d;

    public double OTE => Position?.OTE ?? 0d;

    public double CurrencyGain => Position?.CurrencyGain ?? 0d;

    public double Gain => Position?.Gain ?? 0d;

    public double CurrencySettlePnL => Position?.CurrencySettlePnL ?? 0d;

    public double SettlePnL => Position?.SettlePnL ?? 0d;

    public double CurrencyHypoPnL => Position?.CurrencyHypoPnL ?? 0d;

    public double HypoPnL => Position?.HypoPnL ?? 0d;

    public double MarketPrice => Position?.MarketPrice ?? 0d;

    public DateTime Date => Position?.Date ?? DateTime.MinValue;

    public string DisplayContractSymbol
    {
      get
      {
        return Position == null ? _Contract.PositionContract.Symbol : Position.DisplayContractSymbol;
      }
    }

    public bool IsDetailed => Position != null && Position.IsDetailed;
    
    /// <summary>
    /// Unlike the zero fallbacks, this falls back to the contract's own size rather than zero.
    /// </summary>
    public double ContractSize => Position?.ContractSize ?? Contract.ContractSize;
    
    /// <summary>
    /// Reads through PositionContract, so it works with or without a position.
    /// </summary>
    public ContractKind ContractKind => PositionContract.BaseContract.ContractKind;
    public PositionTime Time => Position?.Time ?? PositionTime.Empty;
    /// <summary>
    /// This is a plain stored value and is not forwarded to the position.
    /// </summary>
    public DateTime ErrorDate { get; set; }

    public double InitialMargin => Position?.InitialMargin ?? 0;

    public double MaintenanceMargin => Position?.MaintenanceMargin ?? 0;

    public double CurrencyInitialMargin => Position?.CurrencyInitialMargin ?? 0;

    public double CurrencyMaintenanceMargin => Position?.CurrencyMaintenanceMargin ?? 0;

    public IPositionWrapper Parent => null;

    public void Reset()
    {
      Parent?.Reset();
    }
    public int CompareTo(object y)
    {
      return CompareTo(y as IPositionWrapper);
    }

    /// <summary>
    /// Orders by contract, then account, then absolute net volume, then date, then the IDs of the
    /// first two fills. A null other wrapper ranks after this one.
    /// </summary>
    public virtual int CompareTo(IPositionWrapper another)
    {
      if (another == null)
      {
        return -1;
      }

     var cmp =Singleton<ContractComparer>.Instance.Compare(Contract, another.Contract);
      if (cmp == 0)
      {
       cmp = Account.CompareTo(another.Account);
        if (cmp != 0)
          return cmp;

        // Example: Long 5 and Short 2 give 3, against another wrapper with Long 1 and Short 0
        // giving 1. So 3.CompareTo(1) returns 1 and this wrapper sorts later.
        cmp =Math.Abs(Long.Volume - Short.Volume).CompareTo(Math.Abs(another.Long.Volume - another.Short.Volume));
      }
      if (cmp == 0)
      {
        cmp = Date.CompareTo(another.Date);
      }
      if (cmp == 0)
      {
        // sort fill lists by fillid for detailed positions with same date 
        Option<FillID> p1 = (FillID)null;
        Option<FillID> p2 = (FillID)null;
        // Compares fill IDs at index 0, then at index 1. p1 and p2 keep the index-0 ID when a side
        // has only one fill. So one fill against two fills with an equal first ID compares the
        // first ID of one with the second ID of the other.
        for (int i = 0; i < 2; i++)
        {
          if( i< Fills.Count && Fills[i].SourceFill!=null )
            p1 = Fills[i].SourceFill.ID;
          if (i < another.Fills.Count && another.Fills[i].SourceFill != null)
            p2 = another.Fills[i].SourceFill.ID;
          cmp = p1.CompareTo(p2);
          if (cmp != 0 )
            break;
        }
      }

      return cmp;
    }
  }
}
