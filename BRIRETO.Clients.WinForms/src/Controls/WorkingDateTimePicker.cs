/*
 * A DateTimePicker that moves any Saturday or Sunday forward to the following Monday, whether the
 * date is set in code, picked by the user or taken at construction. The adjusted date is kept in a
 * field, and the shadowing Value property returns it.
 */
using System;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Controls
{
    public class WorkingDateTimePicker : DateTimePicker
    {
        private DateTime value;

        public WorkingDateTimePicker()
        {
            this.value = AdjustValue(base.Value);
            base.Value = this.value;
        }

        public new DateTime Value
        {
            get => this.value;
            set => UpdateValue(value);
        }

        /// <summary>
        /// If the base control holds a different value, setting it raises OnValueChanged, which
        /// calls this method again and then takes the SetValue branch; ValueChanged is raised
        /// there, once.
        /// </summary>
        private void UpdateValue(DateTime value)
        {
            var adjustedValue = AdjustValue(value);
            if (base.Value != adjustedValue)
            {
                base.Value = adjustedValue;
            }
            else
            {
                SetValue(adjustedValue);
            }
        }

        private static DateTime AdjustValue(DateTime value)
        {
            // Keeps the time of day; for example, Saturday 10:00 becomes Monday 10:00 after two
            // steps.
            while (value.DayOfWeek == DayOfWeek.Saturday || value.DayOfWeek == DayOfWeek.Sunday)
                value = value.AddDays(1);
            return value;
        }

        private void SetValue(DateTime value)
        {
            if (this.value == value)
                return;
            this.value = value;
            // The override below does not call the base, so ValueChanged is raised only here and
            // only with adjusted values.
            base.OnValueChanged(EventArgs.Empty);
        }

        protected override void OnValueChanged(EventArgs eventargs)
        {
            UpdateValue(base.Value);
        }
    }
}
