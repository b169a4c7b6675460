/*
 * A BarView for contracts shown through TodaysActivityView, adding nothing of its own.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.WinForms.Controls;

namespace BRIRETO.Clients.WinForms.Controls
{
    public class PriceBarView : BarView<IContract, TodaysActivityView>
    {
    }
}
