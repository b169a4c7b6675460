/*
 * Joins the indicator member list with its column view in one list view control, adding nothing
 * else.
 */
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.Charts.Custom.Panels
{
    public class IndicatorPropertyExtListView : ExtListView<IndicatorMemberInfo, IndicatorPropertyInfoExtList, IndicatorPropertyInfoExtView> { }
}
