/*
 * Lists orders produced by strategies in a filtered list panel and links the selected row to the
 * hub's selected order, an order ticket, its source chart and the strategy's source. Selection
 * changes push a TORLAFENStrategyOrder's underlying order into Hub.Orders.SelectedOrder and, while
 * SyncChart is on, scroll the order's chart to it. The action list's Update handler enables each
 * action from the current selection and mirrors SyncChart into the toggle's check mark, and the
 * click handlers act on ListView.SelectedObject. StrategyOrderExtView defines the columns and row
 * colors, with StrategyOrderFormatter and ShortTimeFormatter turning orders and times into text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Versions;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.Charts.Composition;
using BRIRETO.Clients.Charts.Custom.Ref;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.Clients.Charts.Custom.Strategy.UI;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Columns;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Filtering;
using BRIRETO.Filtering.Fields;
using BRIRETO.Utils;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Docking;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.WinForms.ExtListView;
using BRIRETO.Clients.WinForms.Panels.OrderTicket;
using LanguageExt;
using BRIRETO.WinForms.ExtList.Colors;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.Api.Utils;
using BRIRETO.Clients.WinForms.Panels.Positions;

namespace BRIRETO.Clients.Charts.Custom.Strategy.UI
{
    [BusinessPanel( "Strategy Orders", SuperCategory = "Custom Indicators", DefaultShowTools = false, MultipleMode = MultipleMode.MultipleNoMenu, ReleaseAutoShow = false )]
    public partial class StrategyOrdersPanel : FilteredListPanel<StrategyOrder, StrategyOrderExtList, AllStrategyOrderExtListView>
    {
        /// <summary>
        /// Flipped by actSyncWithChart and read on every selection change to decide whether the
        /// source chart follows the selected order; it is marked XmlSerializable.
        /// </summary>
        [XmlSerializable]
        public bool SyncChart;

        /// <summary>
        /// Both ref services are taken from StaticAccess once, in the constructor, and are used
        /// only by actShowStrategyCode_Click to locate and then open a strategy's source.
        /// </summary>
        private readonly IEditCiRef _editCiRef;
        private readonly IFindCiRef _findCiRef;

        /// <summary>
        /// InitializeComponent runs first because it hooks the list's selection and double-click
        /// events and the action handlers defined below.
        /// </summary>
        public StrategyOrdersPanel() {
            InitializeComponent();

            _editCiRef = StaticAccess.EditCiRef;
            _findCiRef = StaticAccess.FindCiRef;
        }

        /// <summary>
        /// Prefixes the base title with the attribute's category and a period, so category "A" and
        /// base title "B" give "A. B".
        /// </summary>
        public override String ShortTitle { get { return Attribute.Category + ". " + base.ShortTitle; } }
        /// <summary>
        /// Returns at once when nothing is selected; only TORLAFENStrategyOrder rows change the
        /// hub's selected order, and other rows leave it as it was.
        /// </summary>
        private void _ListView_SelectedIndexChanged( Object sender, EventArgs __ ) {
            var order = ListView.SelectedObject;
            if( order == null )
                return;
            var torlafenOrder = order as TORLAFENStrategyOrder;
            if (torlafenOrder != null) {
                Hub.Orders.SelectedOrder.Value = torlafenOrder.TORLAFENOrder;
            }
            // A filled order moves the chart to its CompleteTime and any other order to its
            // SentTime; a draft with a price count of zero passes NaN as the price.
            if( SyncChart && order.SourceChart != null )
                order.SourceChart.ChartControl.MoveTo(
                    order.CurrentState == OrderState.Filled ? order.CompleteTime : order.SentTime,
                    order.Draft.GetPriceCount( ) == 0 ? Double.NaN : order.Draft.Price.GetValueOrDefault( ) );
        }

        /// <summary>
        /// The abbreviated ticket panel is activated before deciding what to show: a TORLAFEN order
        /// that is not yet in a final state is shown live, and in every other case the selected
        /// row's draft is shown.
        /// </summary>
        private void actShowOrderTicket_Click( Object sender, EventArgs e ) {
            var view = ViewManager.Manager.Activate<AbbreviatedOrderPanel>( );
            var oComponent = ListView.SelectedObject as TORLAFENStrategyOrder;
            if (oComponent?.TORLAFENOrder != null && !oComponent.TORLAFENOrder.IsFinalState) {
                view.ShowOrder(oComponent.TORLAFENOrder);
            } else {
                view.ShowOrderDraft(ListView.SelectedObject.Draft);    
            }


        }

        /// <summary>
        /// The Update handler enables this action only when the selected order has a SourceChart.
        /// </summary>
        private void actShowChart_Click( Object sender, EventArgs e ) {
            ViewManager.Manager.Activate( ListView.SelectedObject.SourceChart, false );
        }

        /// <summary>
        /// Only the flag changes here; the check mark follows on the next actionList_Update.
        /// </summary>
        private void actSyncWithChart_Click( Object sender, EventArgs e ) {
            SyncChart = !SyncChart;
        }

        /// <summary>
        /// Find yields an option; refs whose Kind is Binary are filtered out, so when no editable
        /// source remains IfSome does nothing and no editor opens.
        /// </summary>
        private void actShowStrategyCode_Click( Object sender, EventArgs e ) {
            var order = ListView.SelectedObject;
            var customIndicator = order.Sender as CustomIndicatorInternal;
            var option = _findCiRef.Find(customIndicator);
            option = option.Where(ciRef => ciRef.Kind != SourceKind.Binary);

            option.IfSome(ciRef => _editCiRef.Edit(ciRef));
        }

        /// <summary>
        /// The ticket action stays disabled with no selection or when the order is Cancelled or
        /// Waiting, and the strategy-code action needs only a selection.
        /// </summary>
        private void actionList_Update( Object sender, EventArgs e ) {
            var so = ListView.SelectedObject;

            actShowOrderTicket.Enabled = so != null && so.CurrentState != OrderState.Cancelled && so.CurrentState != OrderState.Waiting;
            actShowStrategyCode.Enabled = so != null;
            actShowChart.Enabled = so == null ? false : so.SourceChart != null;

            actSyncWithChart.Checked = SyncChart;
        }

        /// <summary>
        /// Double-clicking a row runs the same path as the Show Order Ticket action.
        /// </summary>
        private void _ListView_DoubleClick( Object sender, EventArgs e ) {
            actShowOrderTicket.Execute( );
        }
    }

    /// <summary>
    /// Sets _CustomColor to CustomColor.Fore in its constructor and adds nothing else.
    /// </summary>
    public class StrategyOrderExtListView : ExtListView<StrategyOrder, StrategyOrderExtList, StrategyOrderExtView>
    {
        public StrategyOrderExtListView() {
            _CustomColor = CustomColor.Fore;
        }
    }

    /// <summary>
    /// Renders an order as its OrderName, a space, "#" and its TicketNumber, or as an empty string
    /// for null; the Entry column uses the static Format_.
    /// </summary>
    internal class StrategyOrderFormatter : Formatter<StrategyOrder>
    {
        public override string Format(StrategyOrder order) {
            return Format_(order);
        }

        public static string Format_( StrategyOrder order ) {
            if( order == null )
                return "";

            return order.OrderName + " #" + order.TicketNumber;
        }
    }

    public class StrategyOrderExtView : ExtView<StrategyOrder>
    {
        /// <summary>
        /// Rows are colored by the shared OrderColorer; the ticket column shows vid.Value, the
        /// three time columns use ShortTimeFormatter and the Entry column names the linked entry
        /// order.
        /// </summary>
        public StrategyOrderExtView()
            : base(
            Singleton<OrderColorer>.Instance,
            new ColumnBuilder<StrategyOrder, VersionID>(Strings.OrderNumberColHeader).Read(so => so.TicketNumber).
                Format(vid => vid.Value.ToString()).Build(),
            new ColumnBuilder<StrategyOrder, UINewOrderDraft>(Strings.DescriptionColHeader).Read(so => so.Draft).Build(),
            new ColumnBuilder<StrategyOrder, OrderState>(Strings.StateColHeader).Read(so => so.CurrentState).Build(),
            new AvgPriceCol(),
            new ColumnBuilder<StrategyOrder, DateTime>(Strings.GeneratedTimeColHeader).Read(so => so.GeneratedTime).
                Format(ShortTimeFormatter.Format_).Build(),
            new ColumnBuilder<StrategyOrder, DateTime>(Strings.SentTimeColHeader).Read(so => so.SentTime).
                Format(ShortTimeFormatter.Format_).Build(),
            new ColumnBuilder<StrategyOrder, DateTime>(Strings.CompleteTimeColHeader).Read(so => so.CompleteTime).
                Format(ShortTimeFormatter.Format_).Build(),
            new ColumnBuilder<StrategyOrder, String>(Strings.OrderNameColHeader).Read(so => so.OrderName).Build(),
            new ColumnBuilder<StrategyOrder, StrategyOrder>(Strings.Entry).Read(so => so.EntryOrder).Format(StrategyOrderFormatter.Format_).Build(),
            new OCOColumn(),
            new ColumnBuilder<StrategyOrder, IStrategy>(Strings.Strategy).Read(so => so.Sender).Build()
                ) { }

        /// <summary>
        /// With no OCO partner, Get returns a VersionID of -1 and GetString returns an empty
        /// string; otherwise the text is the partner's name and ticket.
        /// </summary>
        private class OCOColumn : Column<VersionID>
        {
            public OCOColumn() : base("OCO", NoField) { }
            public override VersionID Get(StrategyOrder item) {
                return item.OCO == null ? VersionID.Create (-1 ) : item.OCO.TicketNumber;
            }

            public override string GetString(StrategyOrder item) {
                return item.OCO == null ? string.Empty : item.OCO.OrderName + " #" + item.OCO.TicketNumber;
            }
        }

        /// <summary>
        /// Shows a blank cell until FilledQty is above zero, then formats AvgFillPrice with the
        /// global custom format when one is set, or else with the contract's own PriceToString.
        /// </summary>
        private class AvgPriceCol : Column<double>
        {
            public AvgPriceCol( ) : base( "Avg.Price", so => so.AvgFillPrice ) { }

            public override string GetString( StrategyOrder item ) {
                if( item.FilledQty <= 0 )
                    return "";

                if( CustomPriceFormat == null )
                    return item.Contract.PriceToString( item.AvgFillPrice );
                
                return CustomPriceFormat.PriceToString( item.Contract, item.AvgFillPrice );
            }

            /// <summary>
            /// Read from GlobalConfig on every access, so a change in the setting shows on the next
            /// render.
            /// </summary>
            static CustomPriceFormat CustomPriceFormat { get { return Global.GlobalConfig.AvgCustomPriceFormat; } }
        }

        /// <summary>
        /// Working states are green for buys and red for sells, Completed uses lighter shades, and
        /// Cancelled and Waiting both use WhiteSmoke; any state not in the switch returns
        /// Color.Empty.
        /// </summary>
        private class OrderColorer : Colorer<StrategyOrder>
        {
            public static readonly Color clWorkingBuy = Color.FromArgb(144, 238, 144);
            public static readonly Color clWorkingSell = Color.FromArgb(255, 128, 128);
            public static readonly Color clCompletedSell = Color.PeachPuff;
            public static readonly Color clCompletedBuy = Color.FromArgb(192, 255, 192);
            public static readonly Color clCancelled = Color.WhiteSmoke;

            public static Color clSuspended = Color.DarkOrange;

            public override Color Get( StrategyOrder value ) {
                var color = Color.Empty;

                var order = value;
                switch( order.CurrentState ) {
                    case OrderState.Suspended:
                    case OrderState.New:
                    case OrderState.GenerateCancelTicket:
                    case OrderState.SentToExecution:
                        color = order.IsBuy ? clWorkingBuy : clWorkingSell;
                        if( order.CurrentState == OrderState.Suspended )
                            color = MakeSuspendedColor( color );
                        break;
                    case OrderState.Completed:
                        color = order.IsBuy ? clCompletedBuy : clCompletedSell;
                        break;
                    case OrderState.Cancelled:
                        color = clCancelled;
                        break;
                    case OrderState.Waiting:
                        color = clCancelled;
                        break;
                }

                return color;
            }

            /// <summary>
            /// Lowers each channel by 16, clamped at 0, and returns an opaque color; clWorkingBuy
            /// (144, 238, 144) becomes (128, 222, 128).
            /// </summary>
            private static Color MakeSuspendedColor( Color color ) {
                return Color.FromArgb( System.Math.Max( 0, color.R - 16 ), System.Math.Max( 0, color.G - 16 ),
                                       System.Math.Max( 0, color.B - 16 ) );
            }
        }
    }

    /// <summary>
    /// DateTime.MinValue gives an empty cell, a value on today's date shows only "HH:mm:ss.fff",
    /// and a value on any other day gets a "MMM/dd " prefix before the time.
    /// </summary>
    internal class ShortTimeFormatter : Formatter<DateTime>
    {
        public override string Format( DateTime value ) {
            return Format_( value );
        }

        public static string Format_( DateTime value ) {
            if( value == DateTime.MinValue )
                return String.Empty;

            if( value.Date != DateTime.Today )
                return value.ToString( "MMM/dd HH:mm:ss.fff" );

            return value.ToString( "HH:mm:ss.fff" );
        }
    }
}
