/*
 * Sets or reads a whole number, using 0 as the Auto marker, so an explicit value of 0 cannot be
 * kept apart from Auto.
 */
using System.Windows.Forms;

namespace BRIRETO.Clients.Charts.Utils
{
    public class AutoIntEditor : AutoNumericEditor<int>
    {
        public AutoIntEditor()
        {
            // Zero decimal places, so the int cast in the getter never loses a fraction.
            nudValue.DecimalPlaces = 0;

            nudValue.KeyPress += NudValueOnKeyPress;
        }

        void NudValueOnKeyPress(object sender, KeyPressEventArgs keyPressEventArgs)
        {
            // Only the characters '0' to '9' and Backspace reach the box. Every other typed character,
            // including the minus sign, is swallowed.
            if ((keyPressEventArgs.KeyChar < '0' || keyPressEventArgs.KeyChar > '9') && keyPressEventArgs.KeyChar != '\b')
                keyPressEventArgs.Handled = true;
        }

        public override int Value
        {
            get { return IsAutoChecked ? 0 : (int)NudValue; }
            set 
            {
                // A value of 0 selects Auto, and the box keeps its previous number.
                if (value == 0)
                    IsAutoChecked = true;
                else
                {
                    IsValueChecked = true;
                    NudValue = (decimal)value;
                }
            }
        }
    }
}
