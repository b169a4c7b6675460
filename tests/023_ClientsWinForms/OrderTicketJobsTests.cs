using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Controls.OrderTicket;
using BRIRETO.Clients.WinForms.Panels.OrderTicket;
using BRIRETO.WinForms.Docking;
using Xunit;

namespace BRIRETO.Tests.ClientsWinForms
{
    /// <summary>The OCO, OSO and spread tickets as the Trader's menus open them, for a user of one account (the fixture's).</summary>
    [Collection("Trader")]
    public class OrderTicketJobsTests : IDisposable
    {
        private readonly TraderFixture _trader;

        public OrderTicketJobsTests(TraderFixture trader) => _trader = trader;

        public void Dispose() => ViewManager.Manager.ClearAll();

        private static IEnumerable<Control> Descendants(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));

        [Theory]
        [InlineData(UITicketType.OCO)]
        [InlineData(UITicketType.OSO)]
        public void Oco_and_oso_tickets_show_each_label_beside_its_own_box(UITicketType type)
        {
            // Trading > OCO / OSO Order Ticket
            var entry = ViewManager.Manager.Activate<OrderEntry>();
            entry.SetActiveTicket(type);
            var legs = Descendants(entry).OfType<IOCOTicket>().Single();
            var ticket = (Control)legs;
            _trader.Pump(() => ticket.IsHandleCreated);
            // a trailing order shows its first leg's factor row too
            legs.OrderTypeCombo(1).SelectedValue = type == UITicketType.OCO ? OrderType.TrailingStopLimit : OrderType.TrailingStop;
            Assert.True(legs.GetFactor(1).Visible);

            Control Beside(Control field) => ticket.Controls.OfType<GroupBox>().SelectMany(g => g.Controls.Cast<Control>())
                .SingleOrDefault(l => l.Visible && (l is Label && !(l is LinkLabel) || l is CheckBox) && l.Parent == field.Parent
                                      && l.Right <= field.Left && Math.Abs(l.Top + l.Height / 2 - (field.Top + field.Height / 2)) <= 4);
            foreach (var group in ticket.Controls.OfType<GroupBox>())
            {
                var shown = group.Controls.Cast<Control>().Where(c => c.Visible && !(c is LinkLabel)).ToList();
                var labels = shown.Where(c => c is Label || c is CheckBox).ToList();
                var fields = shown.Except(labels).ToList();
                Assert.All(fields, f => Assert.True(Beside(f) != null, $"{f.Name} has no label beside it"));
                Assert.All(labels, l => Assert.True(fields.Any(f => Beside(f) == l), $"'{l.Text}' stands beside no box"));
            }
            Assert.Equal("Contract", Beside(legs.ContractCombo(1)).Text);
            Assert.Equal("Price", Beside(legs.PedLimit(2)).Text);
        }
    }
}
