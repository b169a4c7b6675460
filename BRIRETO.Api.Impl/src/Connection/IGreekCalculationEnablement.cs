/*
 * Switches Greek calculation on or off and reports the current setting.
 */
namespace BRIRETO.Api.Impl.Connection
{
    internal interface IGreekCalculationEnablement
    {
        void Set(bool isEnabled);
        bool Get();
    }
}
