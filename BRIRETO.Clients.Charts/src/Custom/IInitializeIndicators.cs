/*
 * Exposes a single parameterless Initialize method that takes no input and returns nothing.
 */
namespace BRIRETO.Clients.Charts.Custom
{
    interface IInitializeIndicators
    {
        void Initialize();
    }
}
