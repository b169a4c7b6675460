/*
 * CompilerErrorListView shows compiler errors and gives each row an icon according to whether the
 * entry is a warning.
 */
using BRIRETO.WinForms.ExtListView;
using System.CodeDom.Compiler;
using System.Windows.Forms;

namespace BRIRETO.Clients.Charts.Custom.IDE
{
	internal class CompilerErrorListView : ExtListView<CompilerError, CompilerErrorExtList>
	{
		public CompilerErrorListView() : base(new CompilerErrorExtView())
		{
		}

		protected override ListViewItem CreateItem(int index)
		{
			var lvi = base.CreateItem(index);
			if (lvi != null)
			{
				var error = List[index];
				// This relies on the image list holding the warning icon at index 0 and the error
				// icon at index 1.
				lvi.ImageIndex = error.IsWarning ? 0 : 1;
			}

			return lvi;
		}
	}
}
