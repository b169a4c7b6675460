/*
 * Checkbox column for the "Enabled" flag of hypothetical items. Rows that lack a contract or have
 * zero quantity are shown disabled and forced off, and their previous Enabled value is kept in Tag
 * so it can be restored once the row becomes valid again.
 */
using BRIRETO.WinForms.ExtList;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Panels.MarginCalculator
{
	public class CheckBoxHypoColumn: CheckBoxColumn<HypoBase, bool>
	{
		public CheckBoxHypoColumn(string title) : 
			base(title, hb => hb.Enabled, GetState, x => x.Enabled = !x.Enabled)
		{
		}

		/// <summary>
		/// The placeholder row is painted by HypoColumnDrawer, and the normal checkbox is drawn
		/// only when the drawer returns true.
		/// </summary>
		public override void PaintCell(DrawListViewSubItemEventArgs e, HypoBase p, bool isMouseHovered)
		{
			if (HypoColumnDrawer.DrawHypoColumnItem(this, e, p))
			{
				base.PaintCell(e, p, isMouseHovered);
			}
		}

		/// <summary>
		/// This mutates the item while its state is read. Example: an enabled item whose Qty
		/// becomes 0 gets Tag = true and Enabled = false. Once Qty is 5 again, Tag is parsed back,
		/// Enabled becomes true, Tag is cleared and the cell reads Checked.
		/// </summary>
		private static CheckBoxCellState GetState(HypoBase item)
		{
			if (item is HypoNewItem)
			{
				return CheckBoxCellState.Disabled;
			}

			if (item.Contract == null || item.Qty == 0)
			{
				// Tag is written only once, so repeated calls on an invalid row don't overwrite
				// the stored value with the forced false.
				if (item.Tag == null)
				{
					item.Tag = item.Enabled;
					item.Enabled = false;
				}

				return CheckBoxCellState.Disabled;
			}

			if (item.Tag != null)
			{
				var wasEnabled = false;
				bool.TryParse(item.Tag.ToString(), out wasEnabled);
				item.Enabled = wasEnabled;
				item.Tag = null;
			}

			return item.Enabled ? CheckBoxCellState.Checked : CheckBoxCellState.Unchecked;
		}

	}
}
