/*
 * Pairs an Action enum value with a string; @params is prefixed because params is a C# keyword.
 */
using SSPolygonCommon;

namespace LantaNo.Vendors.Polygon
{
    public class RequestProperties
    {
        public SSPolygonCommon.SSEnums.Action Action { get; set; }
        public string @params { get; set; }
    }
}
