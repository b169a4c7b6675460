namespace BRIRETO.Clients.Trader.Classes
{
    /// <summary>The main window's status bar options kept in the settings file.</summary>
    [XmlSerializable]
    public class StatusBarSettings
    {
        public bool FullDate;
    }
}
