namespace BRIRETO.Clients.Trader.Classes
{
    /// <summary>
    /// The Rapid indicator editor's part of the stored configuration (Config.RapidSettings): stored with the
    /// workspace configuration; nothing reads a setting of it yet.
    /// </summary>
    public class RapidSettings
    {
    }
}
