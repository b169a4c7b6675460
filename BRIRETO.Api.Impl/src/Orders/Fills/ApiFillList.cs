/*
 * Presents a FillList to clients as a List of IFill. The items are copied once at construction,
 * while TotalQuantity, AvgPrice and ToString are recomputed from the backing FillList on each
 * call.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Orders.Fills;


namespace BRIRETO.Api.Impl.Orders.Fills
{
    internal class ApiFillList : List<IFill>, IFillList
    {
        private readonly FillList _backing;

        public int TotalQuantity
        {
            get { return FillsFuncs.TotalQuantity(_backing.Values.ToList()); }
        }

        public double AvgPrice
        {
            get { return FillsFuncs.AvgPrice(_backing.Values.ToList()); }
        }

        public ApiFillList(FillList backing) : base(backing.Values.Select(DomainToClientTransforms.ToClient))
        {
            _backing = backing;
        }

        public override string ToString()
        {
            return _backing.ToString();
        }
    }
}
