/*
 * Supplies the machine ID as a string.
 */
namespace BRIRETO.Api.Impl.Connection
{
    internal interface IGetMachineID
    {
        string Get();
    }
}
