using System;

namespace BRIRETO.Clients.WinForms.Classes
{
    public partial class TrackedControlProperty<T, TValue>
    {
        /// <summary>The control's value changed: it is read, written to the settings once they may be updated, and announced.</summary>
        private void OnValueChanged(object sender, EventArgs e)
        {
            var value = UpdateValue();
            if (_canUpdateSettings)
                _setSettingsValue?.Invoke(value);
            ValueChanged?.Invoke(this, value);
        }
    }
}
