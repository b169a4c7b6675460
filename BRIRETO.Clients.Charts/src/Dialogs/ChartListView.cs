/*
 * A list view of timeframe rows, each a bar with per-series indicator values, gets one column per
 * entry in its list's Names.
 */
using BRIRETO.Clients.Charts.Controls.Chart;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtListView;
using System.Windows.Forms;

namespace BRIRETO.Clients.Charts.Dialogs
{
	internal class ChartListView :
		ExtListView<TimeframeItem, TimeframeItems, TimeframeView>
	{
		public void CreateIndicatorColumns()
		{
			// Index ties each column to the same slot in every row's Indicators array.
			for (int Index = 0; Index < List.Names.Count; Index++)
			{
				string Name = List.Names[Index].Key;
				ColumnView.AddColumns(new TimeframeView.IndicatorColumn(Name, List, Index));
			}
		}
	}

	internal class TimeframeItem : Bar
	{
		public TimeframeItems List;
		public double[] Indicators;
	}
}
