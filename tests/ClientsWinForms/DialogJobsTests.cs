using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Balances;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Criteria;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Values.Contracts.Lookup;
using BRIRETO.Api.Internal;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Alerts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Controls.Scheduler;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit;
using BRIRETO.Clients.WinForms.Dialogs.PeriodicMailNotification;
using BRIRETO.Clients.WinForms.Dialogs.SymbolLookup;
using Moq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace BRIRETO.Tests.ClientsWinForms
{
    // The jobs read the client from Global.Client: these tests run in the WinForms collection (one at a time) and put
    // the previous client back; the mock goes into Global's field, as the property's setter would bind the Hub's hubs
    // to it for good (Hub.Initialize makes them once, for the first client set).
    [Collection("WinForms")]
    public class DialogJobsTests : IDisposable
    {
        private static readonly FieldInfo ClientField = typeof(Global).GetField("_client", BindingFlags.NonPublic | BindingFlags.Static);
        private readonly object _previous = ClientField.GetValue(null);

        public void Dispose() => ClientField.SetValue(null, _previous);

        private static void Use(Mock<IGFAdminClient> client) => ClientField.SetValue(null, client.Object);

        private static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

        /// <summary>Opens the mail notification editor on the item (as the list's Add and Modify do) and acts on it once shown.</summary>
        private static bool EditMailNotification(MailNotification item, Action<Form, Scheduler> act)
        {
            void Shown(object sender, EventArgs e)
            {
                var dialog = Application.OpenForms.OfType<MailNotificationDialog>().FirstOrDefault(d => d.Visible);
                if (dialog == null) return;
                Application.Idle -= Shown;
                act(dialog, Field<Scheduler>(dialog, "scheduler"));
            }
            Application.Idle += Shown;
            return MailNotificationDialog.EditNotificationItem(item);
        }

        [Fact]
        public void SymbolLookupSendsTypedTextAsStartsWithSymbolAndDescription()
        {
            // the lookup reads the client as ITalriTia, whose Connection and Contracts the admin client hides
            var client = new Mock<IGFAdminClient> { DefaultValue = DefaultValue.Mock };
            var api = client.As<ITalriTia>();
            api.Setup(c => c.Connection.Aggregate.IsConnected).Returns(true);
            SymbolLookupRequest sent = null;
            api.Setup(c => c.Contracts.Lookup.ByCriteria(It.IsAny<SymbolLookupRequest>()))
               .Callback<SymbolLookupRequest>(r => sent = r);
            Use(client);

            new ContractLookupProvider(20).RequireLookup("ES");

            Assert.NotNull(sent);
            Assert.Equal(20, sent.ResultCount);
            Assert.Equal("ES", sent.Symbol.Text);
            Assert.Equal(TextSearchMode.StartsWith, sent.Symbol.Mode);
            Assert.Equal("ES", sent.Description.Text);
            Assert.Equal(TextSearchMode.StartsWith, sent.Description.Mode);
        }

        [Fact]
        public void SymbolLookupSendsNothingWhileDisconnected()
        {
            var client = new Mock<IGFAdminClient> { DefaultValue = DefaultValue.Mock };
            Use(client);

            new ContractLookupProvider().RequireLookup("ES");

            client.As<ITalriTia>().Verify(c => c.Contracts.Lookup.ByCriteria(It.IsAny<SymbolLookupRequest>()), Times.Never);
        }

        [Fact]
        public void MailNotificationKeepsAnEveryDayScheduleWithAStopTimeWhenReopened()
        {
            var item = new MailNotification { MailNotificationGroup = "Desk", MailNotificationTypes = new List<NotificationType> { NotificationType.PnL } };
            var stop = DateTime.Today.AddHours(17);
            Assert.True(EditMailNotification(item, (dialog, scheduler) =>
            {
                Field<RadioButton>(dialog, "rbSchedule").Checked = true;
                Field<RadioButton>(scheduler, "rbEvery").Checked = true;
                Field<ComboBox>(scheduler, "cbPeriod").SelectedIndex = (int)ScheduleKind.Daily;
                Field<CheckBox>(scheduler, "chbStopTime").Checked = true;
                Field<DateTimePicker>(scheduler, "dtpStopTime").Value = stop;
                Field<Button>(dialog, "btOk").PerformClick();
            }));

            // reopened: the schedule shown, its stop time picker in sight within the Scheduler
            object[] shown = null;
            EditMailNotification(item, (dialog, scheduler) =>
            {
                var picker = Field<DateTimePicker>(scheduler, "dtpStopTime");
                var inSight = picker.Visible && scheduler.ClientRectangle.Contains(scheduler.RectangleToClient(picker.RectangleToScreen(picker.ClientRectangle)));
                shown = new object[] { Field<RadioButton>(dialog, "rbSchedule").Checked, Field<RadioButton>(scheduler, "rbEvery").Checked,
                    Field<ComboBox>(scheduler, "cbPeriod").Text, Field<CheckBox>(scheduler, "chbStopTime").Checked, picker.Value, inSight };
                dialog.Close();
            });
            Assert.Equal(new object[] { true, true, "Daily", true, stop, true }, shown);
        }

        [Fact]
        public void DailyLossRuleTriggersWhenTheDaysLossPassesTheLimit()
        {
            var balance = new Mock<IBalance>();
            var account = new Mock<IAccount>();
            account.Setup(a => a.TotalBalance).Returns(balance.Object);
            var client = new Mock<IGFAdminClient> { DefaultValue = DefaultValue.Mock };
            client.Setup(c => c.Accounts.Get("ACC")).Returns(account.Object);
            Use(client);
            var config = new DailyLossConfig("ACC") { CurrentDayNetLiq = 10000 };
            var rule = new DailyLossRule();
            rule.Condition.Add("Daily Losses", ">", "500");

            balance.Setup(b => b.NetLiq).Returns(9400);
            Assert.True(rule.Check(config.TotalBalance));
            balance.Setup(b => b.NetLiq).Returns(9600);
            Assert.False(rule.Check(config.TotalBalance));

            balance.Setup(b => b.NetLiq).Returns(9000);
            rule.Enabled = false;
            Assert.False(rule.Check(config.TotalBalance));
        }

        [Fact]
        public void PriceFormatApplyWithOnlyAMultiplierChosenKeepsEachContractsOwnFormat()
        {
            // the two contracts' formats differ, so no format row is preselected
            var formats = new CustomPriceFormat();
            formats.Add(new ContractPriceFormat("ESZ5") { CustomFormat = 2 });
            formats.Add(new ContractPriceFormat("ZBZ5") { CustomFormat = -32 });
            var contracts = new[] { "ESZ5", "ZBZ5" }.Select(s => Mock.Of<IContract>(c => c.Symbol == s)).ToList();
            using (var selector = new PriceFormatSelector(formats, contracts))
            {
                selector.Show();
                Field<ListBox>(selector, "lbMultiplier").SelectedIndex = 9;
                Field<Button>(selector, "btnApply").PerformClick();
            }
            Assert.Equal(new[] { 2, -32 }, new[] { formats["ESZ5"].CustomFormat, formats["ZBZ5"].CustomFormat });
            Assert.Equal(new[] { 2, 2 }, new[] { formats["ESZ5"].CustomMultiplier, formats["ZBZ5"].CustomMultiplier });
        }

        [Fact]
        public void SoundAlertsSelectingASecondRowKeepsEachRowsOwnFilter()
        {
            Use(new Mock<IGFAdminClient> { DefaultValue = DefaultValue.Mock });
            var alerts = new AlertPresentations();
            alerts["FillReceived"].EventType = EventType.FillReceived;
            alerts["FillReceived"].FirstConfigItem.Filter = "ES";
            alerts["OrderRejected"].EventType = EventType.OrderRejected;
            alerts["OrderRejected"].FirstConfigItem.Filter = "GC";
            using (var dialog = new SoundAlertsManager(alerts, new BasicAlertFilter(), new[] { PresentationLevel.NoPresentation, PresentationLevel.PopupMessage }))
            {
                dialog.Show();
                // the rejected row clicked, then the fill row above it added to the selection
                var list = Field<AlertPresentationListView>(dialog, "lvAlerts");
                list.SelectedIndices.Add(list.List.IndexOf(list.List.Find(r => r.Filter == "GC")));
                list.SelectedIndices.Add(list.List.IndexOf(list.List.Find(r => r.Filter == "ES")));
                Field<Button>(dialog, "btnOK").PerformClick();
            }
            Assert.Equal(new[] { "ES", "GC" }, new[] { alerts["FillReceived"].FirstConfigItem.Filter, alerts["OrderRejected"].FirstConfigItem.Filter });
        }
    }
}
