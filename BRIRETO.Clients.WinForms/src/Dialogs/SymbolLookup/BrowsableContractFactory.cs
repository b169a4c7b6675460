/*
 * Wraps a contract in the browsable type for its kind; the flags are tested as option, compound,
 * continuous, then index, so the first match wins and any other contract becomes a futures
 * wrapper.
 */
using BRIRETO.Api.Contracts;

namespace BRIRETO.Clients.WinForms.Dialogs.SymbolLookup
{
  public static class BrowsableContractFactory
  {
    public static BrowsableContract CreateBrowsableContract(IContract contract)
    {
      if (contract.IsOption)
        return new BrowsableOptionContract(contract);

      if (contract.IsCompound)
        return new BrowsableCompoundContract(contract);

      if (contract.IsContinuous)
        return new BrowsableContinuousContract(contract);

      if (contract.IsIndex)
        return new BrowsableIndexContract(contract);

      return new BrowsableFuturesContract(contract);
    }
  }
}
