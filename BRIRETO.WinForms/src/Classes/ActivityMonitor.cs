using System;
using System.Windows.Forms;
using BRIRETO.WinForms.Docking;

namespace BRIRETO.WinForms.Classes
{
    /// <summary>An action the user ran, with the window and panel it ran in.</summary>
    public class ActionRecord
    {
        public string WindowTitle;
        public string WindowType;
        public string ActionName;
        public string ActionTitle;
        public string ControlType;
        public string PanelType;
        public string Shortcut;
    }

    /// <summary>A dialog or panel that was shown, with its owner window.</summary>
    public class DialogRecord
    {
        public bool BasePanel;
        public string WindowTitle;
        public string WindowType;
        public string OwnerTitle;
        public string OwnerType;
    }

    /// <summary>Tells listeners which actions the user runs and which dialogs and panels are shown.</summary>
    public static class ActivityMonitor
    {
        public static event Action<ActionRecord> NewEvent;
        public static event Action<DialogRecord> NewDialog;

        public static void RaiseNewEvent(ActionList.Action action, object sender, object selectedCase = null)
        {
            var handler = NewEvent;
            if (handler == null)
                return;
            var control = sender as Control;
            var form = control?.FindForm() ?? Form.ActiveForm;
            var panel = control as BasePanel ?? FindParent<BasePanel>(control);
            handler(new ActionRecord
            {
                WindowTitle = form?.Text,
                WindowType = form?.GetType().FullName,
                ActionName = selectedCase == null ? action.Name : action.Name + ": " + selectedCase,
                ActionTitle = action.Text,
                ControlType = sender?.GetType().Name,
                PanelType = panel?.GetType().FullName,
                Shortcut = action.Shortcut == Keys.None ? null : action.Shortcut.ToString(),
            });
        }

        public static void RaiseNewDialog(Control control)
        {
            var handler = NewDialog;
            if (handler == null)
                return;
            var form = control as Form ?? control.FindForm();
            var owner = form?.Owner ?? (form == control ? null : form);
            handler(new DialogRecord
            {
                BasePanel = control is BasePanel,
                WindowTitle = control.Text,
                WindowType = control.GetType().FullName,
                OwnerTitle = owner?.Text,
                OwnerType = owner?.GetType().FullName,
            });
        }

        private static T FindParent<T>(Control control) where T : Control
        {
            for (var c = control?.Parent; c != null; c = c.Parent)
                if (c is T found)
                    return found;
            return null;
        }
    }
}
