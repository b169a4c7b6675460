/*
 * Lists base contracts, loading them from the global client's contract store at construction when
 * a client exists.
 */
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.ExtList;

namespace BRIRETO.Clients.WinForms.Views.Contracts
{
    public class BaseContractList : ExtList<IBaseContract>
    {
        public BaseContractList() {
            if (Global.Client != null) Load(Global.Client.Contracts.Base.Get());
        }
    }
}
