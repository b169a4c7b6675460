/*
 * Assigns a row color to each order in an order list from its current state, side, type, start
 * time and comments. A single switch picks a base color per state, and later checks in the same
 * case can override it. States with no case keep Color.Empty. The colors are public static fields,
 * so other code can read or reassign them.
 */
using System;
using System.Linq;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.WinForms.ExtList.Colors;

namespace BRIRETO.Clients.WinForms.Views.Orders
{
    public class OrderColorer : Colorer<AbstractOrderListItem>
    {
		public static System.Drawing.Color clWorkingBuy = System.Drawing.Color.FromArgb(144, 238, 144);
		public static System.Drawing.Color clWorkingSell = System.Drawing.Color.FromArgb(255, 128, 128);
		public static System.Drawing.Color clRejected = System.Drawing.Color.FromArgb(238, 238, 144);
		public static System.Drawing.Color clHeld = System.Drawing.Color.FromArgb(244, 164, 96);
        public static System.Drawing.Color clHeldSheduled = System.Drawing.Color.FromArgb(153, 102, 204);
        public static System.Drawing.Color clHeldBracket = System.Drawing.Color.GreenYellow;
		public static System.Drawing.Color clCompletedSell = System.Drawing.Color.PeachPuff;
		public static System.Drawing.Color clCompletedBuy = System.Drawing.Color.FromArgb(192, 255, 192);
		public static System.Drawing.Color clCancelled = System.Drawing.Color.WhiteSmoke;

        public override System.Drawing.Color Get(AbstractOrderListItem value)
        {
            var color = System.Drawing.Color.Empty;
            // Example: a Held order whose current version starts after UtcNow and whose Comments
            // is "123" first gets clHeld, then clHeldSheduled, and ends as clHeldBracket because
            // the last matching check wins.
            switch (value.CurrentState)
            {

                case OrderState.Accepted:
                case OrderState.Confirmed:
                case OrderState.PartiallyFilled:
                    // Within these three states, an order that IsWorking() does not report as
                    // working and that is not a Market order gets the held color; otherwise the
                    // color follows the side.
                    if (!value.CurrentState.IsWorking() && value.Type != OrderType.Market)
                        color = clHeld;
                    else if (value.IsBuySide)
                        color = clWorkingBuy;
                    else
                        color = clWorkingSell;
                    // This check runs after the side choice, so an Accepted order whose current
                    // version starts in the future shows as scheduled whatever its side.
                    if (value.CurrentState == OrderState.Accepted &&
                        value.Versions.Current.Start > DateTime.UtcNow)
                        color = clHeldSheduled;
                    break;
                case OrderState.Filled:
                    color = value.IsBuySide ? clCompletedBuy : clCompletedSell;
                    break;

                case OrderState.Held:
                    color = clHeld;
                    if (value.Versions.Current.Start > DateTime.UtcNow)
                        color = clHeldSheduled;
                    // The digit check runs after the scheduled check, so an all-digit comment
                    // overrides the scheduled color.
                    if (IsDigitsOnly(value.Comments))
                        color = clHeldBracket;
                    break;
                case OrderState.Rejected:
                    color = clRejected;
                    break;
                case OrderState.Cancelled:
                    color = clCancelled;
                    break;
            }

            return color;
        }

        /// <summary>
        /// Returns false for null or empty input; char.IsDigit also accepts Unicode decimal digits,
        /// not only ASCII 0 to 9.
        /// </summary>
        bool IsDigitsOnly(string s)
        {
            return !string.IsNullOrEmpty(s) && s.All(char.IsDigit);
        }
    }
}
