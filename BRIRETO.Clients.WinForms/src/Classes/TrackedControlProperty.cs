/*
 * Wraps one property of a WinForms control. It reads the property live from the control and writes
 * to it once the control's handle exists. The first value assigned is remembered as a stored
 * value. A settings object can supply the default: EnableSettingsUpdate reads that default and
 * then applies either the stored value or the default. When the settings object raises
 * PropertyChanged, the value is refreshed from the settings getter. The extension overloads build
 * a tracker directly from a control.
 */
using BRIRETO.Clients.WinForms.Classes;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Classes
{
    public partial class TrackedControlProperty<T, TValue> where T : Control
    {
        /// <summary>
        /// Last value read from or written to the control; getting Value overwrites it with the
        /// control's current value.
        /// </summary>
        private TValue _value;
        private TValue _storedValue;
        /// <summary>
        /// True once a first assignment was captured as the value to restore in ApplyStoredValue.
        /// </summary>
        private bool _hasStoredValue;
        private bool _canUpdateSettings;
        /// <summary>
        /// Set by ApplyStoredValue when the control reads back equal to the stored value; while
        /// true, assignments no longer capture a stored value.
        /// </summary>
        private bool _isStoreValueApplied;
        private Func<TValue> _getSettingsValue;
        private Action<TValue> _setSettingsValue;

        private readonly T _control;
        private readonly Func<T, TValue> _getValue;
        private readonly Action<T, TValue> _setValue;

        public event ControlPropertyValueChanged ValueChanged;

        public delegate void ControlPropertyValueChanged(object sender, TValue newValue);

        public TValue DefaultValue { get; private set; }

        public TValue Value
        {
            // Getting always reads the control, so it reflects user edits rather than the last
            // assigned value.
            get => UpdateValue();
            set
            {
                // Only the first assignment becomes the stored value; later ones change the
                // control but not the stored value.
                if (!_hasStoredValue && !_isStoreValueApplied) {
                    _hasStoredValue = true;
                    _storedValue = value;
                }

                _value = value;
                SetValue();
            }
        }

        public TrackedControlProperty(
            T control,
            Func<T, TValue> getValue,
            Action<T, TValue> setValue,
            Action<T, EventHandler> changedTrigger = null)
        {
            _control = control;
            _getValue = getValue;
            _setValue = setValue;
            // Without a trigger, TextChanged drives change notification; otherwise the trigger is
            // given the handler to attach to an event of its choice.
            if (changedTrigger == null) {
                _control.TextChanged += OnValueChanged;
            } else {
                changedTrigger.Invoke(_control, OnValueChanged);
            }
        }

        public TrackedControlProperty(
            T control,
            Func<T, TValue> getValue,
            Action<T, TValue> setValue,
            TValue defaultValue,
            Action<T, EventHandler> changedTrigger = null)
            : this(control, getValue, setValue, changedTrigger)
        {
            _value = defaultValue;
            DefaultValue = defaultValue;
        }

        public TrackedControlProperty<T, TValue> WithSettings<TSettings>(
            TSettings settings,
            Func<TValue> getValue,
            Action<TValue> setValue)
        {
            _getSettingsValue = getValue;
            _setSettingsValue = setValue;
            INotifyPropertyChanged notifier = settings as INotifyPropertyChanged;
            if (notifier != null) {
                notifier.PropertyChanged += OnSettingsChanged;
                // The handler is removed when the control is disposed, so settings changes stop
                // reaching the disposed control.
                _control.Disposed += (s, e) => notifier.PropertyChanged -= OnSettingsChanged;
            }
            return this;
        }

        public void EnableSettingsUpdate()
        {
            // Runs once; later calls return immediately.
            if (_canUpdateSettings) {
                return;
            }

            _canUpdateSettings = true;
            if (_getSettingsValue != null) {
                DefaultValue = _getSettingsValue();
            }

            ApplyStoredValue();
        }

        public void ApplyStoredValue()
        {
            // If nothing was stored yet, this assignment stores the default itself, so the default
            // becomes the stored value.
            Value = _hasStoredValue ? _storedValue : DefaultValue;
            // This reads back from the control. If the write is still deferred for lack of a
            // handle, the read can differ and the flag stays false. A null value also gives false.
            _isStoreValueApplied = Value?.Equals(_storedValue) ?? false;
        }

        private void OnSettingsChanged(object sender, PropertyChangedEventArgs e)
        {
            TValue current = Value;
            TValue newValue = GetSettingsValue(current);
            // Writes only when the settings value differs; a null current value always triggers
            // the write.
            if (current?.Equals(newValue) != true) {
                Value = newValue;
            }
        }

        private TValue GetSettingsValue(TValue defaultValue)
        {
            return _getSettingsValue != null
                ? _getSettingsValue()
                : defaultValue;
        }

        private TValue UpdateValue()
        {
            return _value = _getValue(_control);
        }

        private void SetValue()
        {
            // Without a handle, the write waits for HandleCreated and then uses whatever _value
            // holds at that time.
            if (_control.IsHandleCreated) {
                _setValue(_control, _value);
            } else {
                _control.HandleCreated += DifferedSetValue;
            }
        }

        private void DifferedSetValue(object sender, EventArgs e)
        {
            _control.HandleCreated -= DifferedSetValue;
            // The handler unsubscribes itself and posts SetValue, so the write runs after handle
            // creation has finished.
            _control.BeginInvoke(new Action(SetValue));
        }

        public override string ToString()
        {
            // A null value displays as an empty string.
            return Value?.ToString() ?? "";
        }
    }

    public static class ControlPropertyExtensions
    {
        public static TrackedControlProperty<T, TValue> TrackProperty<T, TValue>(
            this T control,
            Func<T, TValue> getValue,
            Action<T, TValue> setValue)
            where T : Control
        {
            return new TrackedControlProperty<T, TValue>(control, getValue, setValue);
        }

        public static TrackedControlProperty<T, TValue> TrackProperty<T, TValue>(
            this T control,
            Func<T, TValue> getValue,
            Action<T, TValue> setValue,
            TValue defaultValue)
            where T : Control
        {
            return new TrackedControlProperty<T, TValue>(control, getValue, setValue, defaultValue);
        }

        public static TrackedControlProperty<T, TValue> TrackProperty<T, TValue>(
            this T control,
            Func<T, TValue> getValue,
            Action<T, TValue> setValue,
            Action<T, EventHandler> changedTrigger)
            where T : Control
        {
            return new TrackedControlProperty<T, TValue>(control, getValue, setValue, changedTrigger);
        }

        public static TrackedControlProperty<T, TValue> TrackProperty<T, TValue>(
            this T control,
            Func<T, TValue> getValue,
            Action<T, TValue> setValue,
            Action<T, EventHandler> changedTrigger,
            TValue defaultValue)
            where T : Control
        {
            return new TrackedControlProperty<T, TValue>(control, getValue, setValue, defaultValue, changedTrigger);
        }
    }

}
