/*
 * Sets up the replay feature: Initialize publishes the client through Global.Client, creates the
 * configuration, registers it with UIGlobal.Storage and adds a MarketReplayLayer to the client's
 * connection, so the form and config getters only return useful objects after Initialize has run.
 */
using System;
using BRIRETO.Api.Connection;
using BRIRETO.Clients.MarketReplay.UI;
using BRIRETO.Api.Internal;
using BRIRETO.WinForms.Classes;
using System.Windows.Forms;

namespace BRIRETO.Clients.MarketReplay
{
    public class MarketReplayPlugin
    {
        private MarketReplayConfig _config;
        private PlayerControlForm _form;
        private MarketReplayLayer _layer;

        public string Name => "Market Replay";

        public void Initialize(IGFAdminClient client, Func<ConnectionContext> getConnectionContext)
        {
            Global.Client = client;
            _config = new MarketReplayConfig();
            UIGlobal.Storage.Register(_config);
            _layer = new MarketReplayLayer(_config, getConnectionContext);
            client.Connection.AddLayer(_layer);
        }

        public Form GetConfigurationForm(Form ownerForm)
        {
            // A form that was never made or has been hidden is replaced by a new one, while a
            // visible form is handed back as it is, so repeated calls reuse the open window.
            if (_form == null || _form.Visible == false)
            {
                _form = new PlayerControlForm(ownerForm, _config, _layer);
            }
            return _form;
        }

        public MarketReplayConfig GetConfiguration()
        {
            return _config;
        }
    }
}
