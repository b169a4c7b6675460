/*
 * Where the Trader logs in: the trading server's host and order port (the price link is the next
 * port) and the web server for reports and services, with the last user name. The static fields
 * hold the environment's defaults (set by the program's Init methods); the stored instance
 * (UIGlobal.Storage.Get<LoginSettings>()) keeps what the user chose, and falls back to them.
 */
using System.Xml.Serialization;

namespace BRIRETO.Clients.WinForms.Classes.Global
{
    [XmlSerializable]
    public class LoginSettings
    {
        public static string _ServerHost = "127.0.0.1";
        public static int _ServerPort = 9200;
        public static string _WebServerUrl = "http://127.0.0.1";

        [XmlAttribute] public string Host = string.Empty;
        [XmlAttribute] public int Port;
        [XmlAttribute] public string LastUserName = string.Empty;

        [XmlIgnore]
        public string ServerHost
        {
            get => string.IsNullOrEmpty(Host) ? _ServerHost : Host;
            set => Host = value == _ServerHost ? string.Empty : value;
        }

        [XmlIgnore]
        public int ServerPort
        {
            get => Port > 0 ? Port : _ServerPort;
            set => Port = value == _ServerPort ? 0 : value;
        }

        [XmlIgnore]
        public string WebServerUrl => _WebServerUrl;

        /// <summary>Back to the environment's server (the remembered user stays for the Logon dialog).</summary>
        public void Reset()
        {
            Host = string.Empty;
            Port = 0;
        }
    }
}
