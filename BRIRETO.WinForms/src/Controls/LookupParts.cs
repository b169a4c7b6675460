/*
 * The pieces of LookupTextBox: where the found items come from (ILookupProvider), the list shown
 * under the text box, and a catcher of clicks and keys anywhere in the program while it is open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.WinForms.Controls
{
    /// <summary>Finds items for the typed text and hands them to the callback (possibly later).</summary>
    public interface ILookupProvider<T>
    {
        void SetLookupCallback(Action<IEnumerable<T>> lookupResultAvailableCallback);
        void RequireLookup(string searchText);
        void StopRequireLookup();
    }

    public class LookupDropDownListView<T, TList, TView> : ExtListView.ExtListView<T, TList, TView>
        where T : class
        where TList : BaseExtList<T>, new()
        where TView : ExtView<T>, new()
    {
        public LookupDropDownListView(Color hintForeColor)
        {
            Dock = DockStyle.Fill;
            BorderStyle = BorderStyle.None;
            MultiSelect = false;
            HideSelection = false;
            HeaderStyle = ColumnHeaderStyle.None;
            ForeColor = SystemColors.WindowText;
            HintForeColor = hintForeColor;
        }

        /// <summary>The colour of the text box's hint, for lists that show hints.</summary>
        public Color HintForeColor { get; set; }
    }

    /// <summary>While alive, reports each mouse click (screen point) and key press in the program.</summary>
    public sealed class MouseClickCatcher : IMessageFilter, IDisposable
    {
        private const int WM_KEYDOWN = 0x0100, WM_SYSKEYDOWN = 0x0104;
        private const int WM_LBUTTONDOWN = 0x0201, WM_RBUTTONDOWN = 0x0204, WM_MBUTTONDOWN = 0x0207;
        private const int WM_NCLBUTTONDOWN = 0x00A1, WM_NCRBUTTONDOWN = 0x00A4;

        private readonly Action<Point> _onClick;
        private readonly Func<Keys, bool> _onKeyDown;

        public MouseClickCatcher(Action<Point> onClick, Func<Keys, bool> onKeyDown)
        {
            _onClick = onClick;
            _onKeyDown = onKeyDown;
            Application.AddMessageFilter(this);
        }

        public bool PreFilterMessage(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_LBUTTONDOWN:
                case WM_RBUTTONDOWN:
                case WM_MBUTTONDOWN:
                case WM_NCLBUTTONDOWN:
                case WM_NCRBUTTONDOWN:
                    _onClick?.Invoke(Control.MousePosition);
                    return false;
                case WM_KEYDOWN:
                case WM_SYSKEYDOWN:
                    return _onKeyDown != null && _onKeyDown((Keys)(int)m.WParam);
            }
            return false;
        }

        public void Dispose() => Application.RemoveMessageFilter(this);
    }
}
