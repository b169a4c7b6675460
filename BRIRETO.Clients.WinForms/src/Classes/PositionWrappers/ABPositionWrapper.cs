/*
 * Wraps an aggregated allocation-block position with identity and ordering based on its contract.
 * Equality compares contract IDs, the hash comes from the contract symbol, and sorting uses the
 * contract comparer, then the display symbol.
 */
using BRIRETO.Api.Positions;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Tools.Comparers;

namespace BRIRETO.Clients.WinForms.Classes.PositionWrappers
{
  public class ABPositionWrapper : OrdinaryPositionWrapper
  {
    private readonly int _hashCode;
    public ABPositionWrapper(IAccountOrBlock aob, IPosition position) : base(aob, position) {
      // The hash is computed once here, so it stays fixed for the wrapper's life.
      _hashCode = position.Contract.Symbol.GetHashCode();
    }

    public override int GetHashCode()
    {
      return _hashCode;
    }

    public override bool Equals(object obj)
    {
      var wrapper = obj as ABPositionWrapper;
      return wrapper != null && 
             wrapper.Contract.ID == Contract.ID ;
    }

    public override int CompareTo(IPositionWrapper  y)
    {
      var wrapper = y;
      if (wrapper == null)
      {
        // A null other wrapper ranks after this one.
        return -1;
      }

      var cmp = ContractComparer.Compare_(Contract,wrapper.Contract);
      if (cmp == 0)
      {
        cmp = DisplayContractSymbol.CompareTo(wrapper.DisplayContractSymbol);
      }

      return cmp;
    }
  }
}
