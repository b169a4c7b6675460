/*
 * Holds two boolean settings for XML serialization, both on by default.
 */
namespace BRIRETO.Clients.DdeApi.Classes;

[XmlSerializable]
public class DDEConfig
{
    public bool AllowDDE = true;
    public bool IB = true;
}
