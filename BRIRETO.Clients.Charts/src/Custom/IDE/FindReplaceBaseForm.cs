/*
 * Base of the code editor's find/replace tool windows; the editor's factory shows it in one of the
 * two modes.
 */
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.Charts.Custom.IDE
{
    internal class FindReplaceBaseForm : DialogBase
    {
        public enum Mode
        {
            Find,
            Replace
        }
    }
}
