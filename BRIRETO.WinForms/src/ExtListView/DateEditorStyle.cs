/*
 * Edits a date-only value in a short-format DateTimePicker, clamping it to the picker's range when
 * shown and dropping the time part when read.
 */
using System;
using System.Windows.Forms;
using BRIRETO.WinForms.ExtList;
namespace BRIRETO.WinForms.ExtListView {
	public class DateEditorStyle : EditorStyle<DateTime> {
		public Control CreateControl() {
			return new DateTimePicker { Format = DateTimePickerFormat.Short };
		}
		public DateTime Parse(Control editor) {
            // Only the date is returned; any time of day in the picker is dropped.
            return GetControl(editor).Value.Date;
		}
		public void InitializeEditor(Control editor, DateTime value) {
			DateTimePicker control = GetControl(editor);
            // Clamps into the picker's MinDate..MaxDate first, because a value outside that range
            // would not be accepted.
            control.Value = Max(Min(value, control.MaxDate), control.MinDate).Date;
		}

		DateTime Min(DateTime x, DateTime y) {
			return x < y? x : y;
		}

		DateTime Max(DateTime x, DateTime y) {
			return x > y? x : y;
		}

		DateTimePicker GetControl(Control control) {
			if(!(control is DateTimePicker picker)) {
				throw new System.Exception("Wrong editor");
			}
			return picker;
		}
	}
}
