/*
 * Compares position wrappers by returning 0 whenever Equals reports the two as equal, and
 * otherwise using the wrapper's own CompareTo.
 */
using System.Collections.Generic;
using BRIRETO.Api.Positions;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;

namespace BRIRETO.Clients.WinForms.Views.Positions
{
    public class DetailPositionComparer : IComparer<IPositionWrapper>
    {
        public int Compare(IPositionWrapper x, IPositionWrapper y)
        {
            return x.Equals(y) ? 0 : x.CompareTo(y);
        }
    }
}
