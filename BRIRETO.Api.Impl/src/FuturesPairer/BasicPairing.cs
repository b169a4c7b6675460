using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Orders.Fills;
using BRIRETO.Api.Impl.Positions;
using BRIRETO.Api.Options;

namespace BRIRETO.Api.Impl.FuturesPairer
{

    internal class BasicPairing : PairingMethodBase, IPairingMethod
    {
        public BasicPairing (DetailedPositionList container, Contract contract, Func<OptionsPLCalculationMode> getPLMode)
            : base(container, contract, getPLMode)
        {
        }

        /// <summary>
        /// Returns each position touched, with a position listed again when a fill flips it and
        /// opens another.
        /// </summary>
        public IList<Position> AddFills (IEnumerable<PositionFill> fills)
        {
            var ret = new List<Position>();
            var pairToContract = Contract.PositionContract;

            foreach (PositionFill newFill in fills)
            {
                // Zero-quantity fills change nothing and are skipped before any position is
                // opened.
                if (newFill.Quantity == 0) continue;

                // find an existing open position
                Position pos = Container.OpenPositions.Lookup(pairToContract).IfNone(() => OpenPosition());
                // prevent a double fill on a rolled position because the position was rolled when fill was dispatched via event to create the order
                // but from the fill list the qty will have the correct rolled qty, we need to require that positions are only added for the first fill time not the fill which brought us to this action.
                if (newFill.SourcePreviousPosition != null)
                {
                    pos.CutOff = newFill.SourcePreviousPosition.Timestamp;
                }
                else if (newFill.SourceFill != null)
                {
                    // Fills before the position's cutoff were already counted by the roll and are
                    // skipped.
                    if (!pos.IsAfterCutOff(newFill.SourceFill))
                        continue;
                }

                // always add it to the list even if it won't fit, it makes handling the real position easy
                ret.Add(pos);

                IReadOnlyList<PositionFill> restFills = AddDetailedFill(pos, newFill);
                // A flat position stops being the open one, so the next fill starts a new
                // position.
                if (pos.Net.Volume == 0)
                {
                    Container.OpenPositions.Remove(pairToContract);
                }

                if (restFills.Count <= 0) continue;

                // we need to create a new position withtouh cutoff time since it hass been so far with the cost from the original position
                pos = OpenPosition();

                pos.RecalcPosition(restFills);

                ret.Add(pos);
            }
            return ret;
        }

        /// <summary>
        /// Offsets the new fill against existing fills oldest first. Example: long fills of 2 and
        /// 3, sell 4: keeps 2, splits 3 into 2 kept and 1 returned as rest. Sell 7 instead: keeps
        /// both, and 2 of the sell are returned as rest.
        /// </summary>
        internal static IReadOnlyList<PositionFill> AddDetailedFill(
            Position position, PositionFill newFill)
        {
            var rest = new List<PositionFill>();
            // An empty position or a fill on the same side as the net adds straight on with
            // nothing to split.
            if ((position.Long.Volume + position.Short.Volume) == 0 || Math.Sign(position.Net.Volume) == Math.Sign(newFill.Quantity))
            {
                // no fills to split
                // all fill same side
                // this updates net, and long and short if flat
                position.AddFill(newFill, true);
            }
            else
            {
                IList<PositionFill> olds = position.Fills;
                var keep = new List<PositionFill>();
                int qtyProcessed = 0;
                bool flipReachHit = false;
                foreach (PositionFill oldFill in olds)
                {
                    // Once the new fill is used up, every later old fill stays open in the
                    // remainder.
                    if (flipReachHit)
                    {
                        rest.Add(oldFill);
                    }
                    else if (oldFill.AbsQuantity <= (newFill.AbsQuantity - qtyProcessed))
                    {
                        flipReachHit = (oldFill.AbsQuantity == (newFill.AbsQuantity - qtyProcessed));
                        keep.Add(oldFill);
                        qtyProcessed += oldFill.AbsQuantity;
                    }
                    else
                    {
                        PositionFill restOfNewFill = oldFill.Split(newFill.AbsQuantity - qtyProcessed);
                        keep.Add(oldFill);
                        rest.Add(restOfNewFill);
                        qtyProcessed = newFill.AbsQuantity;
                        flipReachHit = true;
                    }
                }
                // Any part of the new fill left after closing all old fills opens the opposite
                // side.
                if (qtyProcessed < newFill.AbsQuantity)
                {
                    rest.Add(newFill.Split(qtyProcessed));
                }
                keep.Add(newFill);
                position.RecalcPosition(keep);
            }
            return rest;
        }
    }
}
