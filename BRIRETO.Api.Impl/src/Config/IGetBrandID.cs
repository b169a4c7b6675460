/*
 * Reads the brand ID that ISetBrandID stores.
 */
namespace BRIRETO.Api.Impl.Config
{
    internal interface IGetBrandID
    {
        int Get();
    }
}
