/*
 * Shows drawing objects in a list with three columns: the object's title, then the X and Y of its
 * first corner as time and price. DrawingObjectView builds those columns for the generic
 * ExtListView and list types. DrawingObjectColumn reads a raw typed value and formats it together
 * with its object, so the text can depend on that object or its owner.
 */
using System;
using System.Windows.Forms;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtListView;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.Clients.Charts.Details;

namespace BRIRETO.Clients.Charts.Dialogs
{
	public class DrawingObjectListView : ExtListView<DrawingObject, DrawingObjectList, DrawingObjectView>
	{
	}

	public class DrawingObjectList : BaseExtList<DrawingObject>
	{
	}

	public class DrawingObjectView : ExtView<DrawingObject>
	{
		public DrawingObjectView()
		{
			this.AddColumns(new Column<string>("Object", item => item.Title),
				new DrawingObjectColumn<DateTime>("Time", 
					item => item.Corner1.X, 
					(item, value) => item.FormatTimestamp(value)),
				new DrawingObjectColumn<double>("Y", 
					item => item.Corner1.Y,
					(item, value) => item.Owner.AxisY.Format(value,true)));
		}
	}

	internal class DrawingObjectColumn<T> : Column<DrawingObject, T>
	{
		/// <summary>
		/// Receives both the object and its value, because formatting needs the object's own
		/// timestamp format or its owner's Y axis.
		/// </summary>
		private readonly Func<DrawingObject, T, string> _formatter;

		public DrawingObjectColumn(string title, Field<DrawingObject, T>.ReadCallback readCallback, Func<DrawingObject, T, string> formatter) :
			base(title, new ColumnStyle<T>(HorizontalAlignment.Left), readCallback)
		{
			_formatter = formatter;
		}

		public override string GetString(DrawingObject item)
		{
			// Throw away iref of type string. We need only the string format.
			base.GetString(item);
			// Reads the typed value again through the field and formats it with the object,
			// instead of using the base string.
			return _formatter(item, Field.Get(item));
		}
	}
}
