/*
 * Supplies the contract cell editor: a read-only drop-down listing each distinct contract taken
 * from the fills that the constructor's delegate returns. The list is rebuilt on every
 * InitializeEditor call, so it follows the current fills, and Parse hands back the selected
 * contract.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.WinForms.ExtList;

namespace BRIRETO.Clients.WinForms.Dialogs.PostAllocation
{
	class ContractEditorStyle:EditorStyle<IContract>
	{
		private readonly Func<IEnumerable<Fill>> _getFills;

		public ContractEditorStyle(Func<IEnumerable<Fill>> getFills)
		{
			// The delegate is called each time an editor is initialized, so it is required up
			// front.
			if (getFills == null) throw new ArgumentNullException(nameof(getFills));
			_getFills = getFills;
		}

		public Control CreateControl()
		{
			return new ComboBox
			{
				DropDownStyle = ComboBoxStyle.DropDownList
			};
		}

		public IContract Parse(Control editor)
		{
			return ((ComboBox) editor).SelectedItem as IContract;
		}

		public void InitializeEditor(Control editor, IContract value)
		{
			var box = (ComboBox) editor;
			box.Items.Clear();
			box.Items.AddRange(
				_getFills()
					.Select(f => f.Contract)
					.Distinct()
					.Select(c => (object) c)
					.ToArray()
			);
			box.SelectedItem = value;
		}
	}
}
