/*
 * Edits a BasicCompareExpression held by the embedded ExpressionCtrl, which is the single store of
 * the current expression. Setting Calculator fills both name combos, and setting Expression picks
 * the tab and pushes the expression's fields into the basic controls. Each basic control handler
 * writes one field back into the expression and then calls TryCompile. TryCompile compiles either
 * through ExpressionCtrl or directly, and then raises Changed. Because UpdateExprCtrls sets
 * controls whose handlers also write back and compile, filling the controls can trigger several
 * compiles in a row.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BRIRETO.Clients.Charts.Expressions
{
    internal partial class CompareExpressionControl : UserControl
    {
        public CompareExpressionControl()
        {
            InitializeComponent();
        }

        public event EventHandler Changed;

        protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        public BasicCompareExpression Expression
        {
            // Returns null when the held expression is not a BasicCompareExpression.
            get => ExpressionCtrl.Expression as BasicCompareExpression;
            set
            {
                ExpressionCtrl.Expression = value;
                if (value != null)
                {
                    // BasicMode selects tab 0, otherwise tab 1; an actual tab change also runs
                    // tabControl_SelectedIndexChanged, which refreshes the controls and compiles
                    // again.
                    tabControl.SelectedIndex = value.BasicMode ? 0 : 1;
                    UpdateExprCtrls();
                }
            }
        }

        public Color ExpressionBackColor
        {
            get => ExpressionCtrl.ExpressionBackColor;
            set => ExpressionCtrl.ExpressionBackColor = value;
        }

        public Color ExpressionForeColor
        {
            get => ExpressionCtrl.ExpressionForeColor;
            set => ExpressionCtrl.ExpressionForeColor = value;
        }

        public Calculator Calculator
        {
            get => ExpressionCtrl.Calculator;
            set
            {
                ExpressionCtrl.Calculator = value;
                if (value != null)
                {
                    // UpdateExprCtrls finds Left and Right in these combos by name, so the
                    // calculator has to be set before the names can be selected.
                    cmbLeft.Load(value);
                    cmbRight.Load(value);
                }
            }
        }

        private void ExpressionCtrl_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

        private void UpdateExprCtrls()
        {
            ExpressionCtrl.Expression = Expression;

            // A constant right side goes into the text box; otherwise it is looked up in cmbRight
            // by name.
            if (Expression.IsRightConst)
            {
                tbRight.Text = Expression.Right;
                rbConst.Checked = true;
                rbExpr.Checked = false;
            }
            else
            {
                cmbRight.SelectedIndex = cmbRight.IndexOf(Expression.Right);
                rbExpr.Checked = true;
                rbConst.Checked = false;
            }
            cmbLeft.SelectedIndex = cmbLeft.IndexOf(Expression.Left);
            cmbSign.SelectedItem = Expression.Sign;
            // Any offset above zero shows as checked, while the checkbox handler writes only 1 or
            // 0, so an offset of 3 becomes 1 once the box is toggled.
            cbPriorBar.Checked = Expression.LeftOffset > 0;
        }

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateExprCtrls();

            // Only the basic tab (index 0) calls UpdateText, after the fields have been pushed
            // into the controls.
            if (tabControl.SelectedIndex == 0)
            {
                Expression.UpdateText();
            }

            TryCompile();
        }

        private void rbExpr_CheckedChanged(object sender, EventArgs e)
        {
            if (rbExpr.Checked)
            {
                tbRight.Enabled = false;
                cmbRight.Enabled = true;
                // Only the button that becomes checked acts, enabling its own input and disabling
                // the other one.
                rbConst.Checked = false;
            }
        }

        private void rbConst_CheckedChanged(object sender, EventArgs e)
        {
            if (rbConst.Checked)
            {
                tbRight.Enabled = true;
                cmbRight.Enabled = false;
                rbExpr.Checked = false;
            }
        }

        public void TryCompile()
        {
            // Compile errors are swallowed, so Changed is raised on success and failure alike.
            try
            {
                if (tabControl.SelectedIndex == 1)
                {
                    ExpressionCtrl.RefreshText();
                    ExpressionCtrl.Compile();
                }
                else
                {
                    // The basic path compiles the expression against the calculator, then
                    // initializes it with the calculator's root.
                    Expression.Compile(Calculator);
                    Expression.Initialize(Calculator.Root);
                }
            }
            catch
            {
            }

            OnChanged();
        }

        private void cmbSign_SelectedIndexChanged(object sender, EventArgs e)
        {
            Expression.Sign = cmbSign.SelectedItem.ToString();
            TryCompile();
        }

        private void cmbLeft_SelectedValueChanged(object sender, EventArgs e)
        {
            Expression.Left = cmbLeft.SelectedValue.Name;
            TryCompile();
        }

        private void cmbRight_SelectedValueChanged(object sender, EventArgs e)
        {
            Expression.Right = cmbRight.SelectedValue.Name;
            TryCompile();
        }

        private void tbRight_TextChanged(object sender, EventArgs e)
        {
            Expression.Right = tbRight.Text;
            TryCompile();
        }

        private void cbPriorBar_CheckedChanged(object sender, EventArgs e)
        {
            // Checked means the previous bar, stored as an offset of 1.
            Expression.LeftOffset = cbPriorBar.Checked ? 1 : 0;
            TryCompile();
        }
    }
}
