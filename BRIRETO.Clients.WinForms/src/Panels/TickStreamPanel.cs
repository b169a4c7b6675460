/*
 * Registers a multi-instance Tick Stream panel that passes GFEnum<ContractKind>.GetValues() as its
 * supported kinds; Execute opens this panel type for a contract.
 */
using BRIRETO.Api.Values.Contracts;
using BRIRETO.WinForms.Docking;
using BRIRETO.Api.Contracts;

namespace BRIRETO.Clients.WinForms.Panels
{
    [BusinessPanel("Tick Stream", MultipleMode = MultipleMode.Multiple)]
    public class TickStreamPanel : TickStreamBasePanel
    {
        public TickStreamPanel() :
            base(GFEnum<ContractKind>.GetValues()) {
        }

        #region for global

        public static void Execute(IContract contract) {
           Execute<TickStreamPanel>(contract);
        }

        #endregion
    }
}
