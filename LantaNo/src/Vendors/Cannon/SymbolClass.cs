/*
 * Empty class with only a parameterless constructor; it holds no data or behavior.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LantaNo.Vendors.Cannon
{
    public class SymbolClass
    {
        public SymbolClass()
        {

        }
    }
}
