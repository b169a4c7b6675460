/*
 * Extends the base order view with an Account column at the front and Post-Allocation and Time
 * columns at the end. One TimeZoneProvider is created per view and shared with TimeColumn, so
 * setting TimeZone changes the zone that column converts into. Nested column types for fill time,
 * completion time and server strategy are also declared. The time columns fall back to the raw
 * timestamp when no zone is set.
 */
using System;
using System.Linq;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Values.Accounts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Api.Values.PostAlloc;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.TimeZone;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Views.Views
{
    public class StandardOrderView : BaseOrderView
    {
        private readonly ITimeZoneProvider _timeZoneProvider;

        public StandardOrderView()
                : base()
        {
            // Inserting at index 0 makes Account the first column, ahead of the base view's
            // columns.
            InsertColumns(0, Account);

            // The provider must exist before AddColumns, because TimeColumn captures it.
            _timeZoneProvider = new TimeZoneProvider();
            AddColumns(
                new PostAllocationColumn(), 
                new TimeColumn(_timeZoneProvider));
        }

        public Classes.TimeZone.TimeZone TimeZone
        {
            get { return _timeZoneProvider.TimeZone; }
            set { _timeZoneProvider.TimeZone = value; }
        }

        public ITimeZoneProvider TimeZoneProvider => _timeZoneProvider;

        public class PostAllocationColumn : ExtView<AbstractOrderListItem>.Column<string>
        {
            /// <summary>
            /// Whether this column is accessible follows the global LastEntitledPostAllocation
            /// flag.
            /// </summary>
            public override bool Accessible
            {
                get { return Global.GlobalConfig.LastEntitledPostAllocation; }
            }

            public PostAllocationColumn()
                : base("Post-Allocation",
                       DefaultStyle,
                       o => null)
            {
            }

            public override string Get(AbstractOrderListItem item)
            {
                // The cell is blank when the account has no post-allocation permission, or when an
                // FA account's order belongs to an allocation block.
                if (item.Account.PostAllocationPermission == PostAllocationPermission.None ||
                    (item.Account.Type == AccountType.FA &&
                    item.AllocationBlock != null))
                    return string.Empty;

                // With no post-allocation recorded, filled quantity decides the text: 5 filled
                // gives "Required" and 0 gives blank.
                if (!item.HasPostAllocation || item.PostAllocationState == PostAllocationState.
                        None)
                {
                    return item.Fills.TotalQuantity != 0
                                   ? "Required"
                                   : string.Empty;
                }

                // Otherwise the cell shows the enum name of the post-allocation state.
                return item.PostAllocationState.ToString();
            }
        }

        public class FillTimeColumn : ExtView<AbstractOrderListItem>.Column<DateTime>
        {
            public FillTimeColumn(ITimeZoneProvider timeZoneProvider)
                : base("Fill Time",
                       (ColumnStyle<DateTime>)Singleton<UTCTimeFormatter>.Instance,
                       order =>
                       {
                           // A filled order shows its last fill's time. A completed order without
                           // fills gets DateTime.MaxValue, and any other order gets
                           // DateTime.MinValue.
                           if (order.IsFilled && order.Fills.Count > 0)
                           {
                               // If the provider or its zone is null, the null-conditional chain
                               // yields null and the raw fill timestamp is used instead.
                               return timeZoneProvider?.TimeZone?.ConvertFromLocalTime(order.Fills.Last().Timestamp)
                                      ?? order.Fills.Last().Timestamp;
                           }
                           else
                               if (order.CurrentState == OrderState.Completed)
                               {
                                   return DateTime.MaxValue;
                               }

                           return DateTime.MinValue;
                       })
            {
            }
        }

        public class CompleteTimeColumn : ExtView<AbstractOrderListItem>.Column<DateTime>
        {
            public CompleteTimeColumn(ITimeZoneProvider timeZoneProviders)
                : base("Completed Time",
                       (ColumnStyle<DateTime>)Singleton<UTCTimeFormatter>.Instance,
                       order =>
                       {
                           // Orders not yet in a final state get DateTime.MinValue. Final ones use
                           // the timestamp of their last recorded state.
                           if (!order.IsFinalState)
                           {
                               return DateTime.MinValue;
                           }

                           return timeZoneProviders?.TimeZone?.ConvertFromLocalTime(order.States.Last().Timestamp)
                                  ?? order.States.Last().Timestamp;
                       })
            {
            }
        }

        public class TimeColumn : ExtView<AbstractOrderListItem>.Column<DateTime>
        {
            public TimeColumn(ITimeZoneProvider timeZoneProvider)
                : base("Time",
                       (ColumnStyle<DateTime>)Singleton<UTCTimeFormatter>.Instance,
                       order => timeZoneProvider?.TimeZone?.ConvertFromLocalTime(order.Timestamp)
                                ?? order.Timestamp)
            {
            }
        }

        public class StrategyColumn : ExtView<AbstractOrderListItem>.Column<string>
        {
            public StrategyColumn()
                : base("Server strategy",
                    order => $"#{order.Strategy.ID}: {order.Strategy.Type}")
            {
            }
        }
    }
}
