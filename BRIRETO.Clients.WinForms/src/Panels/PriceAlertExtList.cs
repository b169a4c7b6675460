using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.ExtList;

namespace BRIRETO.Clients.WinForms.Panels
{
    // ReSharper disable once InconsistentNaming
    class PriceAlertExtList : ExtList<PriceAlert>
    {
    }
}
