using BRIRETO.Api.Contracts;

namespace BRIRETO.Clients.WinForms.Views.Views
{
    /// <summary>Option-aware text for the quote board's "Contract Type" column.</summary>
    public static class OptionsHelper
    {
        public static string GetContractKindString(IContract contract) =>
            contract == null ? string.Empty
            : contract.IsOption ? (contract.IsPut ? "Put" : "Call")
            : contract.BaseContract?.ContractKind.ToString() ?? string.Empty;
    }
}
