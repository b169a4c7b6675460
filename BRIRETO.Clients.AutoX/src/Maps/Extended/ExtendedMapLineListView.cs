/*
 * Edits extended map lines in a list view. ExtendedMapLineExtList remembers the list it was loaded
 * from, and Store copies the edited rows back into that same list object and sorts it. If Load was
 * never called, Store writes nothing. ExtendedMapLineExtView shows an empty workspace, symbol or
 * interval as "<Any>".
 */
using System.Collections.Generic;

using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.AutoX.Maps.Extended
{
	internal class AnyFormatter : Formatter<string>
	{
		public override string Format(string item)
		{
			return (false == string.IsNullOrEmpty(item)) ? item : "<Any>";
		}
	}

	public class ExtendedMapLineExtList : ExtList<ExtendedMapLine>
	{
		List<ExtendedMapLine> _extendedMap;

		public void Load(List<ExtendedMapLine> extendedMap)
		{
			_extendedMap = extendedMap;

			base.Load(extendedMap);
		}

		internal void Store()
		{
			if (null != _extendedMap)
			{
				// Clearing and refilling the caller's list, instead of replacing it, lets every
				// holder of that reference see the edits.
				_extendedMap.Clear();
				_extendedMap.AddRange(this);
				_extendedMap.Sort();
			}
		}
	}

	public class ExtendedMapLineExtView : ExtView<ExtendedMapLine>
	{
		static readonly AnyFormatter AnyFormatter = new AnyFormatter();

		public ExtendedMapLineExtView() :
			base(
				ThisColumn,
				new Column<string>("Workspace", AnyFormatter, eml => eml.WorkspaceName),
				new Column<string>("Symbol", AnyFormatter, eml => eml.TSSymbol),
				new Column<string>("Interval", AnyFormatter, eml => eml.Interval),
				new Column<string>("Account", eml => eml.DisplayAccount),
				new Column<string>("Symbol", eml => eml.TORLAFENSymbol),
				new Column<double>("Price Mult.", eml => eml.PriceMultiplier),
				new Column<double>("Qty Mult.", eml => eml.QtyMultiplier))
		{
		}
	}

	public class ExtendedMapLineListView : EditableListView<ExtendedMapLine, ExtendedMapLineExtList>
	{
		public ExtendedMapLineListView() : base(new ExtendedMapLineExtView())
		{
		}
	}
}
