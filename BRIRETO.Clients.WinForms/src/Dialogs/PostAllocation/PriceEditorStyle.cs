/*
 * Supplies the price cell editor: a read-only drop-down of the distinct contract-price pairs from
 * fills whose contract ID matches the edited value's contract. Parse returns a price of 0 with no
 * contract when nothing is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.WinForms.ExtList;

namespace BRIRETO.Clients.WinForms.Dialogs.PostAllocation
{
	class PriceEditorStyle:EditorStyle<ContractPrice>
	{
		private readonly Func<IEnumerable<Fill>> _getFills;

		public PriceEditorStyle(Func<IEnumerable<Fill>> getFills)
		{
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

		public ContractPrice Parse(Control editor)
		{
			var cp = ((ComboBox) editor).SelectedItem as ContractPrice;
			if (cp == null)
			{
				cp = new ContractPrice();
				cp.Price = 0;
			}
			return cp;
		}

		public void InitializeEditor(Control editor, ContractPrice value)
		{
			var box = (ComboBox) editor;
			box.Items.Clear();
			// Distinct uses ContractPrice equality, so fills at the same price collapse into one
			// entry.
			box.Items.AddRange(
				_getFills()
					.Where(f => f.Contract.ID == value.Contract.ID)
					.Select(f => f.GetContractPrice())
					.Distinct()
					.Select(c => (object)c)
					.ToArray()
			);
			box.SelectedItem = value;
		}
	}


}
