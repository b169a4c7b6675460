/*
 * A plain list of IndicatorMemberInfo items with no added behavior.
 */
using BRIRETO.WinForms.ExtList;

namespace BRIRETO.Clients.Charts.Custom.Panels
{
    public class IndicatorPropertyInfoExtList : ExtList<IndicatorMemberInfo> { }
}
