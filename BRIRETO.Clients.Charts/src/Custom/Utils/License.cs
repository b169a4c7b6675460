/*
 * Outcome of the licence check of a custom indicator library (LicenseManager.Check): Unknown until
 * it can be checked (not connected), then Licensed or Unlicensed.
 */
namespace BRIRETO.Clients.Charts.Custom
{
    internal enum License
    {
        Unknown,
        Licensed,
        Unlicensed
    }
}
