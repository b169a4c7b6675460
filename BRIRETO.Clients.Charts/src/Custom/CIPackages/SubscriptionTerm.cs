/*
 * Day=0, Week=1 and Month=2; PackageInfoExtView matches PackageInfo.Term against these ints.
 */
namespace BRIRETO.Clients.Charts.Custom.CIPackages
{
    public enum SubscriptionTerm
    {
        Day,
        Week,
        Month
    }
}
