/*
 * Bar list for the historical prices view, which starts empty until bars are loaded.
 */
using System.Collections.Generic;
using BRIRETO.Api.Subscriptions.Bars;
using BRIRETO.WinForms.ExtList;

namespace BRIRETO.Clients.WinForms.Panels
{
    public sealed class BarsList : BaseExtList<Bar>
    {
        public BarsList()
        {
            Load(new List<Bar>());
        }
    }
}
