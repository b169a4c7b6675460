/*
 * Edits a long as text in a KiloNumberUpDown, using Global.Client.Strings to parse and format the
 * kilo-number text, and keeps it within Minimum..Maximum. Every change goes through SetValue,
 * which clamps the number, rewrites the text and then either raises ValueChanged at once or
 * restarts a WinForms Timer. Typed text is only taken when focus leaves, Return is pressed, an up
 * or down step happens, or Value is read.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Classes.Global;

namespace BRIRETO.Clients.WinForms.Controls
{
    public class KiloNumberEditor : UserControl
    {
        private IContainer components;
        private KiloNumberUpDown nudValue;

        public KiloNumberEditor()
        {
            InitializeComponent();

            Increment = 1000;

            // Shows the starting value, which is 0 because the field is not set.
            UpdateText();
        }

        private long minimum;
        public long Minimum
        {
            get { return this.minimum; }
            set
            {
                // The check uses the current Maximum, so to move the range above one billion, set
                // Maximum before Minimum.
                if (value > Maximum)
                    throw new ArgumentException();

                minimum = value;
                // Clamps the current value again, which can raise ValueChanged: with value 500 and
                // Minimum set to 1000, value becomes 1000.
                SetValue(this.value);
            }
        }

        private long maximum = 1000000000;
        public long Maximum
        {
            get { return this.maximum; }
            set
            {
                if (value < Minimum)
                    throw new ArgumentException();

                maximum = value;
                SetValue(this.value);
            }
        }

        public event EventHandler ValueChanged;
        private void RaiseValueChanged(EventArgs e)
        {
            ValueChanged?.Invoke(this, e);
        }

        public long Increment { get; set; }

        public int? ValueChangedDelay { get; set; }

        private long value;
        public long Value
        {
            get
            {
                // Takes any pending typed text first, so reading the value can change it and raise
                // ValueChanged.
                EnsureValue();
                return this.value;
            }
            set
            {
                SetValue(value);
            }
        }

        private void EnsureValue()
        {
            // If the text does not parse, the value stays the same and UpdateText puts back its
            // formatted text, throwing the typed input away.
            var nv = Global.Client.Strings.ParseKiloNumber(nudValue.Text);
            if (nv != null)
            {
                SetValue(nv.Value);
            }

            UpdateText();
        }

        private bool SetValue(long value)
        {
            if (value > Maximum)
                value = Maximum;

            if (value < Minimum)
                value = Minimum;

            // Compares after clamping, so a value pushed past a limit that lands on the current
            // value raises no event.
            if (this.value == value)
                return false;

            this.value = value;

            UpdateText();
            DelayValueChanged(EventArgs.Empty);

            return true;
        }

        private void UpdateText()
        {
            nudValue.Text = Global.Client.Strings.FormatKiloNumber(value);
        }

        private void nudValue_Leave(object sender, EventArgs e)
        {
            EnsureValue();
        }

        private void nudValue_Up(object sender, EventArgs e)
        {
            // Takes the typed text first so the step starts from it. With value 2000, Increment
            // 1000 and Maximum 2500, the result clamps to 2500.
            nudValue_Leave(sender, e);
            SetValue(value + Increment);
        }

        private void nudValue_Down(object sender, EventArgs e)
        {
            nudValue_Leave(sender, e);
            SetValue(value - Increment);
        }

        private void nudValue_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                nudValue_Leave(sender, e);
            }
        }

        private void DelayValueChanged(EventArgs e)
        {
            if (ValueChangedDelay != null)
            {
                if (ValueChangedDelay > 0)
                {
                    // Cancels any pending timer, so each change restarts the delay. Only the last
                    // change in a burst is reported, once the delay has passed; a null or
                    // non-positive delay reports at once.
                    ResetValueChanged();

                    ScheduleValueChanged(ValueChangedDelay.Value, e);
                    return;
                }
            }

            RaiseValueChanged(e);
        }

        private Timer _valueChangedTimer;
        private void ScheduleValueChanged(int interval, EventArgs e)
        {
            _valueChangedTimer = new Timer()
            {
                Enabled = false,
                Interval = interval,
                Tag = e
            };

            _valueChangedTimer.Tick += valueChangedTimer_Tick;
            _valueChangedTimer.Enabled = true;
        }

        /// <summary>
        /// Stops and disposes any pending timer, which cancels its notification. Returns the
        /// EventArgs it was holding, or null if nothing was pending.
        /// </summary>
        public EventArgs ResetValueChanged()
        {
            EventArgs e = null;
            if (_valueChangedTimer != null)
            {
                _valueChangedTimer.Enabled = false;

                e = _valueChangedTimer.Tag as EventArgs;
                _valueChangedTimer.Tag = null;

                _valueChangedTimer.Tick -= valueChangedTimer_Tick;
                _valueChangedTimer.Dispose();

                _valueChangedTimer = null;
            }

            return e;
        }

        private void valueChangedTimer_Tick(object sender, EventArgs e)
        {
            // Skips a tick that arrives after the timer was already reset.
            if (_valueChangedTimer == null)
                return;

            // Disables the timer before raising the event, so each scheduled notification fires
            // only once.
            RaiseValueChanged(ResetValueChanged());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                ResetValueChanged();

            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Connects the up, down, Return and leave events of the inner control to the handlers that
        /// take the typed text.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(KiloNumberEditor));
            nudValue = new KiloNumberUpDown();
            SuspendLayout();

            resources.ApplyResources(nudValue, "nudValue");
            nudValue.Name = "nudValue";
            nudValue.Up += nudValue_Up;
            nudValue.Down += nudValue_Down;
            nudValue.KeyDown += nudValue_KeyDown;
            nudValue.Leave += nudValue_Leave;

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(nudValue);
            Name = "KiloNumberEditor";
            ResumeLayout(false);
        }
    }
}
