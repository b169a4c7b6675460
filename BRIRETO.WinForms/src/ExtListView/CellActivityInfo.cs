/*
 * Hands a mouse event on one list cell to a column handler, which sets ItemChanged or NeedRedraw
 * to ask for an update or redraw.
 */
using System;
using System.Windows.Forms;
namespace BRIRETO.WinForms.ExtListView {
	public class CellActivityInfo<T> {
		public MouseEventArgs MouseArgs { get; set; }
		public Action Update;
		public ListViewItem ListItem { get; set; }
		public ListViewItem.ListViewSubItem ListSubItem { get; set; }
		public T Item { get; set; }
		public int Index { get; set; }
	    public bool ItemChanged { get; set; }
	    public bool NeedRedraw { get; set; }
	}

}
