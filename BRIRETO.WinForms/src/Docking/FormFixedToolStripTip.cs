/*
 * A form that, when closed, walks its controls and empties the internal ToolTip of every ToolStrip
 * it finds, then calls OnParentChanged with null. The ToolTip is read through reflection from the
 * non-public ToolTip property.
 */
namespace BRIRETO.WinForms.Docking
{
    using System;
    using System.Reflection;
    using System.Windows.Forms;

    public class FormFixedToolStripTip : Form
    {
        protected override void OnClosed(EventArgs e)
        {
            this.ClearAllToolTips();
            base.OnClosed(e);
        }

        private void ClearAllToolTips()
        {
            this.ResetToolStripTips(this);
            this.OnParentChanged(null);
        }

        private void ResetToolStripTips(Control root)
        {
            if (root is ToolStrip)
            {
                // Children of a ToolStrip are not searched, and a strip without the property is
                // skipped.
                PropertyInfo property = root.GetType().GetProperty("ToolTip", BindingFlags.NonPublic | BindingFlags.Instance);
                ToolTip tip = property?.GetValue(root, null) as ToolTip;
                if (tip != null)
                {
                    tip.RemoveAll();
                }
            }
            else
            {
                foreach (Control control in root.Controls)
                {
                    this.ResetToolStripTips(control);
                }
            }
        }
    }
}
