/*
 * Holds a contract together with an integer quantity and has no behaviour of its own.
 */
using BRIRETO.Api.Contracts;

namespace BRIRETO.Clients.WinForms.Panels.MarginCalculator
{
    /// <summary>
    /// Helper File
    /// </summary>
    class HypoFill
    {
        public IContract Contract;
        public int Qty;
    }
}
