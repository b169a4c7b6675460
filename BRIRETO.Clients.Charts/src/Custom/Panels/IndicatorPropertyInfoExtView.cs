/*
 * Lays out IndicatorMemberInfo rows as the item itself plus Variable, Type and Value columns, each
 * using the default column style.
 */
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.Charts.Custom.Panels
{
    public class IndicatorPropertyInfoExtView : ExtView<IndicatorMemberInfo>
    {
        /// <summary>
        /// Variable and Type read strings from Name and PropertyType. Value is typed object? so it
        /// can hold any member value, null included.
        /// </summary>
        public IndicatorPropertyInfoExtView() : base(ThisColumn,
                                                     new Column<IndicatorMemberInfo, string>("Variable", Column<IndicatorMemberInfo, string>.DefaultStyle,
                                                                                             i => i.Name),
                                                     new Column<IndicatorMemberInfo, string>("Type", Column<IndicatorMemberInfo, string>.DefaultStyle,
                                                                                             i => i.PropertyType),
                                                     new Column<IndicatorMemberInfo, object?>("Value", Column<IndicatorMemberInfo, object?>.DefaultStyle,
                                                                                             i => i.Value)) { }
    }
}
