using System;

namespace LantaNo.Vendors.TDAmeritrade
{
    public partial class SSTDAmeritradeClass : IVendorInterface, IDisposable
    {
    }
}
