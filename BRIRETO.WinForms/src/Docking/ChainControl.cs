using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Docking
{
    /// <summary>
    /// Holds several views and shows one of them, without tabs (views are switched by activating them).
    /// </summary>
    public class ChainControl : Panel, IUpdateMinSize
    {
        private Control _selected;

        public void AddPage(Control control)
        {
            control.Dock = DockStyle.Fill;
            control.Visible = false;
            Controls.Add(control);
            SelectedControl = control;
            UpdateMinSize();
        }

        public IEnumerable<Control> TabPages => Controls.Cast<Control>().ToList();

        public int PageCount => Controls.Count;

        public int SelectedIndex
        {
            get => _selected == null ? -1 : Controls.IndexOf(_selected);
            set => SelectedControl = value >= 0 && value < Controls.Count ? Controls[value] : null;
        }

        public Control SelectedControl
        {
            get => _selected;
            set
            {
                if (value != null && value.Parent != this) return;
                _selected = value;
                foreach (Control page in Controls)
                    page.Visible = page == value;
                OnSelectedIndexChanged();
            }
        }

        protected virtual void OnSelectedIndexChanged()
        {
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            if (e.Control == _selected)
                SelectedIndex = Math.Min(Controls.Count - 1, 0);
            UpdateMinSize();
        }

        public void UpdateMinSize()
        {
            var min = Size.Empty;
            foreach (Control page in Controls)
                min = new Size(Math.Max(min.Width, page.MinimumSize.Width), Math.Max(min.Height, page.MinimumSize.Height));
            MinimumSize = min;
            DockContainer.PropagateMinSize(this);
        }
    }
}
