/*
 * Defines the list view, list and column view used for time-and-sales rows of TrendTick. The view
 * sets up Day/Time, Price and Volume columns. Rows are colored by trend through a colorer attached
 * to the default column.
 */
using System;
using System.Drawing;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Msgs.Subscriptions;
using BRIRETO.Api.Utils;
using BRIRETO.Clients.WinForms.Classes.Columns;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Panels
{
    public class TimeAndSalesListView : ExtListView<TrendTick, TimeAndSalesList, TimeAndSalesView> {
    }

    public class TimeAndSalesList : BRIRETO.WinForms.ExtList.ExtList<TrendTick> {
    }

    public class TimeAndSalesView : ExtView<TrendTick> {

        /// <summary>
        /// Set by the panel when ticks arrive. The price formatter reads it through a lambda, so it
        /// always uses the current value rather than the one present when the columns were built.
        /// </summary>
        public IContract Contract;

        private readonly bool showExchange = false;
        public bool ShowExchange {
            get { return showExchange; }
            set {

            }
        }

        public TimeAndSalesView() {
            // Columns are built once, when the view is created.
            FillColumns();
        }

        static Column<TCol> ColumnOf<TCol>(string title, BRIRETO.Filtering.Fields.Field<TrendTick, TCol>.ReadCallback read) =>
            new Column<TCol>(title, read);

        static Column<TCol> ColumnOf<TCol>(string title, Formatter<TCol> formatter, BRIRETO.Filtering.Fields.Field<TrendTick, TCol>.ReadCallback read) =>
            new Column<TCol>(title, formatter, read);

        void FillColumns() {
            Columns.Clear();

            PriceFormatter priceFormatter = new PriceFormatter(() => Contract);

            AddColumns(
               ColumnOf<DateTime>("Day/Time", t => t.Tick.TimestampUtc),
               ColumnOf<double>("Price", priceFormatter, t => t.Tick.Price),
               new ColumnBuilder<TrendTick, uint>("Volume")
                   .Read(tt => tt.Tick.Volume)
                   .Format(FormatFuncs.FormatVolume)
                   .Build()
            );

            // The default column's style uses TickColorer, so row colors follow each tick's trend.
            DefaultColumn = new ThisColumn<TrendTick>(new ColumnStyle<TrendTick>(new TickColorer()));
        }

        private class TickColorer : BRIRETO.WinForms.ExtList.Colors.Colorer<TrendTick>
        {
            public static readonly Color ColorUpFore = Color.Green;
            public static readonly Color ColorDownFore = Color.Red;

            public static readonly Color ColorTurnUpBack = Color.FromArgb(144, 238, 144);
            public static readonly Color ColorTurnDownBack = Color.FromArgb(255, 128, 128);

            /// <summary>
            /// Foreground is green only for Up and red only for Down. TurnUp, TurnDown and Flat
            /// keep the base color.
            /// </summary>
            public override Color Get(TrendTick item)
            {
                switch (item.Trend) {
                    case TrendTick.TrendType.Up:
                        return ColorUpFore;
                    case TrendTick.TrendType.Down:
                        return ColorDownFore;
                    default:
                        return base.Get(item);
                }
            }

            /// <summary>
            /// Background is highlighted only on a turn: light green for TurnUp and light red for
            /// TurnDown. Other trends keep the base background.
            /// </summary>
            public override Color GetBackColor(TrendTick item)
            {
                switch (item.Trend) {
                    case TrendTick.TrendType.TurnUp:
                        return ColorTurnUpBack;
                    case TrendTick.TrendType.TurnDown:
                        return ColorTurnDownBack;
                    default:
                        return base.GetBackColor(item);
                }
            }
        }

    }
}
