using BRIRETO.Api.Contracts.Base;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Views.Contracts
{
    /// <summary>
    ///     Base list view for all contract objects
    /// </summary>
    public class ContractListView : ExtListView<IBaseContract, BaseContractList, BaseContractView>
    {
        public ContractListView() {
        }
    }
}
