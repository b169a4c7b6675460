/*
 * Holds one brand ID that is written through ISetBrandID and read back only through the explicit
 * IGetBrandID.Get; before any Set it reads 0.
 */
namespace BRIRETO.Api.Impl.Config
{
    internal class BrandIDStore : ISetBrandID, IGetBrandID
    {
        private int _brandID;

        public void Set(int brandID)
        {
            _brandID = brandID;
        }

        int IGetBrandID.Get()
        {
            return _brandID;
        }
    }
}
