using System.Drawing;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Dialogs.ContinuousContractRules
{
    /// <summary> Edits the spot month rule: how many days before the front month expires the series rolls </summary>
    public class SpotMonthSplicingRuleControl : SplicingRuleControl
    {
        private readonly NumericUpDown edDeltaDays = new NumericUpDown { Minimum = 0, Maximum = 365 };

        public SpotMonthSplicingRuleControl(int deltaDays)
        {
            Controls.Add(new Label { Text = Resources.Localize("Roll to the next month (days before expiration):"), Location = new Point(8, 12), AutoSize = true });
            edDeltaDays.SetBounds(8, 34, 80, 20);
            edDeltaDays.Value = System.Math.Min(edDeltaDays.Maximum, System.Math.Max(0, deltaDays));
            edDeltaDays.ValueChanged += (s, e) => IsChanged = true;
            Controls.Add(edDeltaDays);
        }

        public override object GetResult() => (int)edDeltaDays.Value;
    }
}
