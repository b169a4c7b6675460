/*
 * Shows an unhandled error by first passing it to the AutoXStub thread-exception callback, skipped
 * when null. It then returns the standard error dialog's result.
 */
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.WinForms.Classes;
using System;
using System.Windows.Forms;
using Array = System.Array;
using Global = BRIRETO.Clients.WinForms.Classes.Global;

namespace BRIRETO.Clients.Trader
{
    class TraderErrorAlertHandler : IErrorAlertDialog
    {
        public DialogResult ShowError(Exception e)
        {
            Global.AutoXStub.OnThreadException?.Invoke(e);
            return ErrorAlertDialog.ShowError(e);
        }
    }
}
