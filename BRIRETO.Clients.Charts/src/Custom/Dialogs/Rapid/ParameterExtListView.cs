/*
 * Combines Parameter items, their list and their column view into one editable list view.
 */
using static BRIRETO.Clients.Charts.Custom.Utils.IndicatorPrototype;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.Charts.Custom.Dialogs.Rapid
{
	internal class ParameterExtListView : EditableListView<Parameter, ParameterExtList, ParameterExtView>
	{
	}
}
