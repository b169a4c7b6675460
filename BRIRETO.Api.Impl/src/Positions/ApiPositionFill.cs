/*
 * Exposes an internal position fill to clients by forwarding quantity and price. The source fill
 * or previous position is surfaced only for the matching fill subtype.
 */
using BRIRETO.Api.Impl.Orders.Fills;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Orders.Fills;
using BRIRETO.Api.Positions;
using LanguageExt.UnsafeValueAccess;

using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Positions
{
    internal class ApiPositionFill : IPositionFill
    {
        private readonly PositionFill _backing;

        public int Quantity => _backing.Quantity;
        public int AbsQuantity => _backing.AbsQuantity;
        public double Price => _backing.Price;

        /// <summary>
        /// ValueUnsafe yields the default value when the backing is null or not a FillPositionFill,
        /// so callers get null rather than an exception.
        /// </summary>
        public IFill SourceFill
            => Optional(_backing).Cast<PositionFill, FillPositionFill>().Map(pf => pf.SourceFill).Map(DomainToClientTransforms.ToClient).ValueUnsafe();
        public Api.Positions.VolPrice SourcePreviousPosition
            => Optional(_backing).Cast<PositionFill, PrevPositionFill>().Map(pf => pf.SourcePreviousPosition).ValueUnsafe() ;

        public ApiPositionFill(PositionFill backing)
        {
            this._backing = backing;
        }
    }
}
