/*
 * Edits an int in a NumericUpDown whose bounds and step come from delegates read each time the
 * editor opens, then clamps the value and selects its text so typing replaces it.
 */
using System;
using System.Windows.Forms;
using BRIRETO.WinForms.ExtList;
namespace BRIRETO.WinForms.ExtListView {
	public class IntEditorStyle:EditorStyle<int> {
		readonly Func<int> Minimum;
		readonly Func<int> Maximum;
		readonly Func<int> Increment;
		/// <summary>
		/// Fixed bounds are wrapped in delegates that return the same numbers every time.
		/// </summary>
		public IntEditorStyle(int min, int max, int step): this(()=>min, ()=>max, ()=>step) {
		}
		public IntEditorStyle(Func<int> min, Func<int> max, Func<int> step) {
			Minimum = min;
			Maximum = max;
			Increment = step;
		}
		public IntEditorStyle() : this(Int32.MinValue, Int32.MaxValue, 1) {
		}
		public Control CreateControl() {
			return new NumericUpDown();
		}
		public int Parse(Control control) {
			if(!(control is NumericUpDown updown)) {
				throw new System.Exception("Wrong editor");
			}
		    // The cast drops any fraction the control holds.
		    return (int)updown.Value;
		}
		public void InitializeEditor(Control control, int value) {
		    if (! (control is NumericUpDown updown)) {
		        throw new System.Exception("Wrong editor");
		    }

		    updown.Minimum = Minimum();
		    updown.Maximum = Maximum();
		    updown.Increment = Increment();
		    updown.Value = Constrain(updown, value);
		    // Selecting all the text makes the first key typed replace the shown value.
		    updown.Select(0, updown.Text.Length);
		}
	    decimal Constrain(NumericUpDown control, decimal value) {
	        // Clamps to the control's range: with range 0..10, -5 becomes 0 and 12 becomes 10.
	        if(value < control.Minimum) {
	            value = control.Minimum;
	        }
	        if(value > control.Maximum) {
	            value = control.Maximum;
	        }
            return value;
	    }
	}
}
