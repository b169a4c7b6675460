/*
 * What a custom indicator library entry is built from: a compiled binary, C# code, an imported
 * EasyLanguage indicator or strategy, NinjaTrader script, an indicator package or a Rapid (wizard)
 * prototype.
 */
namespace BRIRETO.Clients.Charts.Custom.Utils
{
    public enum SourceKind
    {
        None,
        Unknown,
        Binary,
        DotNetCode,
        ELImport,
        ELImportStrategy,
        NinjaTrader,
        Package,
        Rapid
    }
}
