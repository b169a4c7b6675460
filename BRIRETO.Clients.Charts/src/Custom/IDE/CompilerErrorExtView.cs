/*
 * CompilerErrorExtView defines the columns of the error list, and its default sort orders errors
 * by file name, then line, then column.
 */
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;
using System.CodeDom.Compiler;
using System.IO;

namespace BRIRETO.Clients.Charts.Custom.IDE
{
	internal class CompilerErrorExtView : ExtView<CompilerError>
	{
		public CompilerErrorExtView() : base(
			Singleton<ThisErrorColumn>.Instance,
			new Column<string>("Description", ce => ce.ErrorText),
			new Column<string>("File", error => Path.GetFileName(error.FileName)),
			new Column<int>("Line", ce => ce.Line),
			new Column<int>("Column", ce => ce.Column),
			new Column<string>("#", ce => ce.ErrorNumber))
		{
		}

		private class ThisErrorColumn : ThisColumn<CompilerError>
		{
			public override int Compare(CompilerError x, CompilerError y)
			{
				var r = x.FileName.CompareTo(y.FileName);
				if (r != 0) return r;

				r = x.Line.CompareTo(y.Line);
				if (r != 0) return r;

				return x.Column.CompareTo(y.Column);
			}
		}
	}
}
