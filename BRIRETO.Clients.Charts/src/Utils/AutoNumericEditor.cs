/*
 * A drop-down editor that offers either Auto or an explicit number in a NumericUpDown. The owner
 * sets WindowsService before showing it. Picking Auto, or pressing Return or Escape, closes the
 * drop-down. Escape also clears OK so the owner can discard the edit. Subclasses map Auto to a
 * sentinel value through Value.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace BRIRETO.Clients.Charts.Utils
{
    public partial class AutoNumericEditor<T> : UserControl
    {
        /// <summary>
        /// While this is null, choosing Auto or pressing Return or Escape does not close anything.
        /// </summary>
        internal IWindowsFormsEditorService WindowsService;

        public AutoNumericEditor()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Starts true and is cleared only by Escape.
        /// </summary>
        public bool OK = true;

        private void rbAuto_CheckedChanged(object sender, EventArgs e)
        {
            // The numeric box is usable only while the value option is selected.
            nudValue.Enabled = rbValue.Checked;
            if (rbAuto.Checked && WindowsService != null)
                WindowsService.CloseDropDown();
        }

        public virtual T Value { get; set; }

        public BRIRETO.Api.Contracts.IContract Contract { get; set; }

        /// <summary>
        /// The designer wires this to both radio buttons, the numeric box and the control itself,
        /// so Return or Escape works wherever the focus is.
        /// </summary>
        private void AutoDoubleEditor_KeyUp(object sender, KeyEventArgs e)
        {
            if (WindowsService != null)
                if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape)
                {
                    if (e.KeyCode == Keys.Escape)
                        OK = false;
                    WindowsService.CloseDropDown();
                }
        }

        private void rbValue_CheckedChanged(object sender, EventArgs e)
        {
            nudValue.Enabled = rbValue.Checked;
            // Moves focus into the box so the number can be typed right away.
            nudValue.Select();
        }

        public bool IsAutoChecked
        {
            get { return rbAuto.Checked; }
            set { rbAuto.Checked = value; }
        }

        public bool IsValueChecked
        {
            get { return rbValue.Checked; }
            set { rbValue.Checked = value; }
        }

        public Decimal NudValue
        {
            get { return nudValue.Value; }
            set { nudValue.Value = value; }
        }

        public decimal Maximum
        {
            get { return nudValue.Maximum; }
            set { nudValue.Maximum = value; }
        }

        public decimal Minimum
        {
            get { return nudValue.Minimum; }
            set { nudValue.Minimum = value; }
        }
    }
}
