/*
 * Edits a decimal in a NumericUpDown whose minimum, maximum and step are read from delegates each
 * time the editor opens, so they may change between edits.
 */
using System;
using System.Windows.Forms;
using BRIRETO.WinForms.ExtList;
namespace BRIRETO.WinForms.ExtListView {
	public class DecimalEditorStyle:EditorStyle<decimal> {
		readonly Func<decimal> Minimum;
		readonly Func<decimal> Maximum;
		readonly Func<decimal> Increment;
		public DecimalEditorStyle(Func<decimal> min, Func<decimal> max, Func<decimal> step) {
			Minimum = min;
			Maximum = max;
			Increment = step;
		}
		/// <summary>
		/// With no arguments the editor spans the whole decimal range with a step of 1.
		/// </summary>
		public DecimalEditorStyle() : this(()=>Decimal.MinValue, ()=>Decimal.MaxValue, ()=>1M) {
		}

		public Control CreateControl() {
			return new NumericUpDown();
		}

		public decimal Parse(Control control) {
			if(!(control is NumericUpDown updown)) {
				throw new System.Exception("Wrong editor");
			}
            return updown.Value;
		}

		public void InitializeEditor(Control control, decimal value) {
			if(!(control is NumericUpDown updown)) {
				throw new System.Exception("Wrong editor");
			}
		    updown.Minimum = Minimum();
		    updown.Maximum = Maximum();
		    updown.Increment = Increment();
			if(Math.Abs(updown.Increment) < 1M) {
				// Shows as many decimal places as the step's text has after "0.": step 0.05 prints
				// as "0.05", length 4, giving 2 places.
				updown.DecimalPlaces = Math.Max(0, updown.Increment.ToString().Length - 2);
			}
			// Clamped, since the control does not accept a value outside Minimum..Maximum.
			updown.Value = Math.Min(updown.Maximum, Math.Max(updown.Minimum, value));
		}

	}
}
