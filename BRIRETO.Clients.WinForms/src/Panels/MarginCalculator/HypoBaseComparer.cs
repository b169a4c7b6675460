/*
 * Orders HypoBase rows by a primary comparer, falls back to a second comparer on ties, then
 * applies a sign that sets the direction.
 */
using System.Collections.Generic;

namespace BRIRETO.Clients.WinForms.Panels.MarginCalculator
{
    internal class HypoBaseComparer : IComparer<HypoBase>
    {
        private readonly int _inverse;
        private readonly IComparer<HypoBase> _first;
        private readonly IComparer<HypoBase> _second;

        public HypoBaseComparer(IComparer<HypoBase> first, IComparer<HypoBase> second, bool inverse)
        {
            _first = first;
            _second = second;
            // A true inverse keeps the combined order and false reverses it.
            _inverse = inverse ? 1 : -1;
        }

        public int Compare(HypoBase x, HypoBase y)
        {
            var result = _first.Compare(x, y);
            if (result == 0)
                result = _second.Compare(x, y);

            // A HypoNewItem or a null Contract on either side always multiplies by -1, ignoring
            // _inverse.
            return result * (x is HypoNewItem || y is HypoNewItem || y.Contract == null || x.Contract == null ? -1 : _inverse);
        }
    }
}
