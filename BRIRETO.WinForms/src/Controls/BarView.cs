/*
 * Shows one BarItem per column of its ViewT, with the column title as header and, after Changed,
 * that column's text and colour for the given row. The constructor calls ResetView, which rebuilds
 * the items from View.Columns; fonts and spacing are set on existing items only, so a later
 * ResetView brings back item defaults. OnLayout then sets the top padding so the rows sit near the
 * vertical middle.
 */
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.Filtering.Fields;

namespace BRIRETO.WinForms.Controls
{
    public class BarView<T, ViewT> : FlowLayoutPanel where ViewT : ExtView<T>, new()
    {
        private readonly ViewT _view;

        /// <summary>
        /// Stands in when there are no items, so the font and spacing getters still return
        /// defaults.
        /// </summary>
        private readonly BarItem _persistantBar = new BarItem();

        public BarView()
        {
            _view = new ViewT();
            ResetView();

            Padding = new Padding(0);
        }

        public int SpaceWidth
        {
            get => FirstBarItem.Padding.Right;
            set =>
                SetAll(item =>
                    item.Padding = new Padding(0, 0, value, 0)
                );
        }

        BarItem FirstBarItem =>
            Controls.Count > 0 ?
            Controls[0] as BarItem
            : _persistantBar;

        public Font HeaderFont
        {
            get { return FirstBarItem.HeaderFont; }
            set { SetAll(item => item.HeaderFont = value); }
        }

        void SetAll(System.Action<BarItem> action)
        {
            // Every child must be a BarItem; any other control makes this cast throw.
            foreach (Control c in Controls)
                action((BarItem)c);
        }

        public Font ValuesFont
        {
            get { return FirstBarItem.ValueFont; }
            set { SetAll(item => item.ValueFont = value); }
        }

        public ViewT View => _view;

        //Rebuilds one bar item per column of the View
        public void ResetView()
        {
            Controls.Clear();
            foreach (var column in View.Columns)
                Controls.Add(
                    new BarItem
                    {
                        Value = "0",
                        Header = column.Title,
                        Tag = column
                    }
                );
        }

        public void Changed(T item)
        {
            foreach (Control control in Controls)
            {
                var bi = (BarItem) control;

                var col = (IColumn<T>) bi.Tag;

                // A null item blanks every value, yet GetColor is still called with null.
                bi.Value = item != null ? col.GetString(item) : "";
                bi.ValueColor = col.GetColor(item);
            }
        }

        #region
        // Hack: Vertically center control
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            if (Controls.Count == 0) return;
            if (FlowDirection != FlowDirection.LeftToRight &&
                FlowDirection != FlowDirection.RightToLeft) return;

            var w = ClientRectangle.Width - Padding.Horizontal;
            var width = 0;
            var Rows = 1;

            //Set up the WrapContents layout if appliccable
            if (WrapContents)
            {
                foreach (Control child in Controls)
                {
                    // Example: usable width 300 and items 100 wide with margins of 6 give 106,
                    // 212, then 318 over 300, so Rows becomes 2 and the new row starts at 106,
                    // margin included.
                    width += child.Width + child.Margin.Horizontal;
                    if (width > w)
                    {
                        Rows++;
                        width = child.Width + child.Margin.Horizontal;
                    }
                }
            }
            //Now set any spacing
            var specHeigth = Controls[0].Height * Rows;
            // Example: height 60, item height 20 and one row give (60 - 20) / 2 - 3 = 17 as top
            // padding.
            var spacingForColumns = (Height - specHeigth)/2 - 3;

            Padding = new Padding(Padding.Left, spacingForColumns, Padding.Right, 0);
        }
        #endregion

    }
}
