/*
 * Columns, painting and editors for the hypothetical positions list. HypoColumn and the checkbox
 * column both route painting through HypoColumnDrawer, which draws the HypoNewItem placeholder row
 * itself and tells callers to skip normal painting for it. The Product and Qty columns pair a
 * getter and setter on HypoBase with an editor style: a ContractLookup for contracts and a shared
 * integer editor for quantity. HypoContractEditorStyle hooks the Enter key on the lookup in
 * InitializeEditor, and FinalizeEditor removes that hook again.
 */
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtListView;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.Clients.WinForms.Controls;



namespace BRIRETO.Clients.WinForms.Panels.MarginCalculator
{
	public abstract class HypoColumn<T> : ExtEditableColumn<HypoBase, T>
	{
		protected HypoColumn(Column<HypoBase, T> original, EditorStyle<T> editorStyle, ApplyAction<HypoBase, T> doApplyChanges) : base(original, editorStyle, doApplyChanges)
		{
		}

		public override void PaintCell(DrawListViewSubItemEventArgs e, HypoBase p, bool isMouseHovered)
		{
			if (HypoColumnDrawer.DrawHypoColumnItem(this, e, p))
			{
				base.PaintCell(e, p, isMouseHovered);
			}
		}
	}

	internal static class HypoColumnDrawer {
		/// <summary>
		/// Returns false when it has already painted the placeholder row, so callers skip base
		/// painting, and true for every real item.
		/// </summary>
		internal static bool DrawHypoColumnItem<T>(IColumn<T> column, DrawListViewSubItemEventArgs e, HypoBase item) {
			if (item is HypoNewItem) {
				// The background is cleared only when the list is enabled. A disabled list gets
				// grey disabled text without it.
				if (e.Item.ListView.Enabled) e.DrawBackground();

				// The first column's text is underlined. The new font is disposed after drawing.
				using (var font = Tools.CreateNewFont(e.SubItem.Font, (e.ColumnIndex == 0 ? FontStyle.Underline : 0)))
				{
					// Column 0 shows the placeholder's Text, column 1 its AddPrompt, and any later
					// column is blank.
					var text = e.ColumnIndex == 0 ? HypoNewItem.Text : e.ColumnIndex == 1 ? HypoNewItem.AddPrompt : string.Empty;

					if (!e.Item.ListView.Enabled)
					{
						var fTextFormat = TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine;

						// When disabled, column 0 is centred both ways and other columns sit at
						// the bottom. The enabled StringFormat below mirrors this with Center and
						// Far alignment.
						fTextFormat |= e.ColumnIndex == 0
													  ? TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter
													  : TextFormatFlags.Bottom;

						ControlPaint.DrawStringDisabled(e.Graphics, text, font, SystemColors.GrayText, e.Bounds, fTextFormat);
					}
					else {
						using (var stringFormat = new StringFormat
						{
							Alignment = e.ColumnIndex == 0 ? StringAlignment.Center : StringAlignment.Near,
							LineAlignment = e.ColumnIndex == 0 ? StringAlignment.Center : StringAlignment.Far,
							Trimming = StringTrimming.EllipsisCharacter
						})
						{
							// Column 0 uses the hot-track brush so it looks like a link, and the
							// other columns use normal control text.
							e.Graphics.DrawString(text, font, e.ColumnIndex == 0 ? SystemBrushes.HotTrack : SystemBrushes.ControlText,
								e.Bounds, stringFormat);
						}
					}
				}
				return false;
			}

			return true;
		}
	}

	public class ContractHypoColumn: HypoColumn<IContract>
	{
		/// <summary>
		/// The getter reads Contract and the apply action writes the edited contract back to the
		/// item.
		/// </summary>
		public ContractHypoColumn(string title) :
			base(new HypoPositionsExtView.Column<IContract>(title, x => x.Contract, 70), Singleton<HypoContractEditorStyle>.Instance, (x, value) => x.Contract = value)
		{
		}
	}

	public class QuantityHypoColumn : HypoColumn<int>
	{
		public QuantityHypoColumn(string title) :
			base(new HypoPositionsExtView.Column<int>(title, x => x.Qty), Singleton<IntEditorStyle>.Instance, (x, value) => x.Qty = value)
		{
		}
	}

	public class HypoContractEditorStyle : ExtEditorStyle<IContract>
	{
		/// <summary>
		/// Each call returns a new ContractLookup, and the other members accept only that control
		/// type.
		/// </summary>
		public Control CreateControl()
		{
			return new ContractLookup();
		}

		/// <summary>
		/// Any control that is not a ContractLookup raises an exception instead of returning a
		/// value.
		/// </summary>
		public IContract Parse(Control control)
		{
			var cl = control as ContractLookup;
			if (!(control is ContractLookup))
				throw new System.Exception("Wrong editor");

			return cl.SelectedValue;
		}

		public void InitializeEditor(Control control, IContract value)
		{
			var cl = control as ContractLookup;

			if (!(control is ContractLookup)) throw new System.Exception("Wrong editor");

			// This subscription is undone in FinalizeEditor. Without that pairing, handlers would
			// pile up on the lookup across edits.
			cl.LookupKeyDown += cl_KeyDown;
			cl.ShowLinkToQuotes = cl.ShowOptionChainButton = false;
			// The typed text is cleared before the current contract is assigned, so the lookup
			// opens showing only the item's value.
			cl.Text = null;
			cl.SelectedValue = value;
		}

		/// <summary>
		/// On Enter the key press is suppressed and the lookup is hidden. Other keys and non-lookup
		/// senders are ignored.
		/// </summary>
		private static void cl_KeyDown(object sender, KeyEventArgs e) {
			var cl = sender as ContractLookup;
			if (cl == null) return;

			if (e.KeyCode != Keys.Return) return;

			e.SuppressKeyPress = true;
			cl.Hide();
		}

		public void FinalizeEditor(Control editor)
		{
			var cl = editor as ContractLookup;
			if (cl != null)
				cl.LookupKeyDown -= cl_KeyDown;
		}
	}


}
