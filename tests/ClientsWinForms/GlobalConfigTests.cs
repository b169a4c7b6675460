using System.IO;
using System.Text;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Alerts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit;
using BRIRETO.WinForms.Storage;
using Xunit;

namespace BRIRETO.Tests.ClientsWinForms
{
    public class GlobalConfigTests
    {
        private static GlobalConfig SaveAndLoad(GlobalConfig config)
        {
            var storage = new XmlStorage();
            storage.Register(new XmlSerializableWrapper<GlobalConfig>(config));
            var file = new StringWriter();
            storage.Save(file);

            var loaded = new GlobalConfig();
            var other = new XmlStorage();
            other.Register(new XmlSerializableWrapper<GlobalConfig>(loaded));
            other.Load(() => new MemoryStream(Encoding.UTF8.GetBytes(file.ToString())));
            return loaded;
        }

        [Fact]
        public void Global_settings_saved_to_the_settings_file_read_back()
        {
            var config = new GlobalConfig { ClearOrder = true, RollWarningDays = 9, SelectedAccount = "ACC1" };
            config.Alerts.ConfirmationOrder = false;
            config.QuoteCustomPriceFormat.Add(new ContractPriceFormat("ESZ9") { CustomFormat = 2 });
            config.OrderDefaults.Add(new OrderDefault { UIAssetClass = AssetPolicyType.Futures, Symbol = "ES", Qty = 3 });
            config.PriceAlerts.Add(new PriceAlert { Symbol = "ESZ9", Price = 4000.25, Sign = -1 });
            config.AlertPresentations[EventType.FillReceived].Level = PresentationLevel.PopupMessage;

            var loaded = SaveAndLoad(config);

            Assert.True(loaded.ClearOrder);
            Assert.Equal(9, loaded.RollWarningDays);
            Assert.Equal("ACC1", loaded.SelectedAccount);
            Assert.False(loaded.Alerts.ConfirmationOrder);
            Assert.Equal(2, loaded.QuoteCustomPriceFormat["ESZ9"].CustomFormat);
            Assert.Equal(3, loaded.OrderDefaults[AssetPolicyType.Futures].Qty);
            var alert = Assert.Single(loaded.PriceAlerts);
            Assert.Equal(4000.25, alert.Price);
            Assert.Equal(-1, alert.Sign);
            Assert.Equal(PresentationLevel.PopupMessage, loaded.AlertPresentations[EventType.FillReceived].Level);
            // what the file lacked is filled in after loading: every event type has a presentation
            Assert.Equal(PresentationLevel.EventList, loaded.AlertPresentations[EventType.OrderRejected].Level);
        }

        [Fact]
        public void A_daily_loss_limit_set_to_always_active_stays_so_after_saving_and_loading()
        {
            var config = new GlobalConfig();
            config.DailyLossConfigs.Add(new DailyLossConfig("ACC1") { IsAlwaysActive = true, UseTimeInterval = true });

            var loaded = Assert.Single(SaveAndLoad(config).DailyLossConfigs);

            Assert.True(loaded.IsAlwaysActive);
            Assert.True(loaded.UseTimeInterval);
        }

        [Fact]
        public void The_login_server_is_a_stored_setting_over_the_environment_default()
        {
            var settings = new LoginSettings();
            Assert.Equal(LoginSettings._ServerHost, settings.ServerHost);
            settings.ServerHost = "desk-server";
            settings.ServerPort = 9300;
            var storage = new XmlStorage();
            storage.Set("login", settings);
            var file = new StringWriter();
            storage.Save(file);
            var loaded = new XmlStorage();
            loaded.Load(() => new MemoryStream(Encoding.UTF8.GetBytes(file.ToString())));

            var read = loaded.Get<LoginSettings>("login");
            Assert.Equal("desk-server", read.ServerHost);
            Assert.Equal(9300, read.ServerPort);
            read.Reset();
            Assert.Equal(LoginSettings._ServerPort, read.ServerPort);
        }
    }
}
