/*
 * Orders strategy orders by name (ordinal), then by contract, then by the side of their draft. At
 * each step a null order or contract sorts before a non-null one.
 */
using System;
using System.Collections.Generic;

namespace BRIRETO.Clients.Charts.Custom.Strategy
{
    public class StrategyOrderComparer : IComparer<StrategyOrder>
    {
        public int Compare(StrategyOrder x, StrategyOrder y)
        {
            int result = 0;

            if (!ReferenceAndNullCompare(x, y, ref result))
                result = string.CompareOrdinal(x.OrderName, y.OrderName);

            if (result == 0)
            {
                if (!ReferenceAndNullCompare(x.Contract, y.Contract, ref result))
                    result = x.Contract.CompareTo(y.Contract);

                if (result == 0)
                {
                    // If both orders have the same draft, or both have none, comparison ends at 0.
                    // If only one draft is null, that decides it as -1 or 1.
                    if (ReferenceAndNullCompare(x.Draft, y.Draft, ref result))
                        return result;

                    Api.Values.Orders.OrderSide xside = default(Api.Values.Orders.OrderSide);
                    Api.Values.Orders.OrderSide yside = default(Api.Values.Orders.OrderSide);

                    // A draft whose Side read throws NullReferenceException sorts first: x failing
                    // gives -1, and otherwise y failing gives 1.
                    if (!TryGetValue(() => ((Clients.WinForms.Classes.Drafts.UIOrderDraft)x.Draft).Side, ref xside))
                        return -1;

                    if (!TryGetValue(() => ((Clients.WinForms.Classes.Drafts.UIOrderDraft)y.Draft).Side, ref yside))
                        return 1;

                    result = xside.CompareTo(yside);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns true when the pair is decided without looking inside. The same reference or both
        /// null give 0, only x null gives -1, and only y null gives 1. Here == on object is
        /// reference equality.
        /// </summary>
        private static bool ReferenceAndNullCompare(object x, object y, ref int result)
        {
            if (x == y || (x == null && y == null))
            {
                result = 0;
                return true;
            }
            if (x == null)
            {
                result = -1;
                return true;
            }
            if (y == null)
            {
                result = 1;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only NullReferenceException is caught, and on that failure output keeps its prior value.
        /// </summary>
        private static bool TryGetValue<T>(Func<T> func, ref T output)
        {
            try
            {
                output = func();
            }
            catch (NullReferenceException)
            {
                return false;
            }

            return true;
        }
    }
}
