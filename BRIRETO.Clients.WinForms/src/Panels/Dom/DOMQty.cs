using System;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Controls;

namespace BRIRETO.Clients.WinForms.Panels.Dom
{
    /// <summary>
    /// A small borderless window beside the DOM ladder to edit the quantity of the orders of one
    /// cell. Enter commits, Escape or leaving the window reports null through Finished.
    /// </summary>
    public class DOMQty : Form
    {
        public delegate void OnFinishedDelegate(int? qty, int originalQty, object tag);

        public event OnFinishedDelegate Finished;

        private readonly QuantityEditor _editor;
        private readonly int _originalQty;
        private readonly int _minQty;
        private bool _finished;

        public DOMQty(int qty, object tag, int multiplier, int maxQty, int minQty = 0)
        {
            _originalQty = qty;
            _minQty = minQty;
            Tag = tag;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            KeyPreview = true;
            Text = BRIRETO.WinForms.Classes.Resources.Localize("Qty");
            _editor = new QuantityEditor { Dock = DockStyle.Fill };
            _editor.MaxValue = maxQty;
            _editor.Fill(multiplier);
            _editor.Value = qty;
            Controls.Add(_editor);
            ClientSize = new Size(50, _editor.PreferredHeight);
        }

        public void Run()
        {
            Show();
            Activate();
            _editor.Focus();
            _editor.SelectAll();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Enter)
                Finish(Math.Max(_editor.Value, _minQty));
            else if (e.KeyCode == Keys.Escape)
                Finish(null);
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            Finish(null);
        }

        private void Finish(int? qty)
        {
            if (_finished)
                return;
            _finished = true;
            Finished?.Invoke(qty, _originalQty, Tag);
            Close();
        }
    }
}
