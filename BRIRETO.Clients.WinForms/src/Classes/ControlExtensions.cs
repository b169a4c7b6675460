/*
 * Runs an action on a control's UI thread via Invoke and returns false instead of throwing
 * InvalidOperationException.
 */
using System;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Classes
{
    public static class ControlExtensions
    {
        public static bool TryInvoke(this Control control, Action action)
        {
            try {
                control.Invoke(action);
                return true;
            } catch (InvalidOperationException) {
                return false;
            }
        }
    }
}
