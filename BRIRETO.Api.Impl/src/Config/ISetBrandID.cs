/*
 * Stores the brand ID that IGetBrandID later returns.
 */
namespace BRIRETO.Api.Impl.Config
{
    internal interface ISetBrandID
    {
        void Set(int brandID);
    }
}
