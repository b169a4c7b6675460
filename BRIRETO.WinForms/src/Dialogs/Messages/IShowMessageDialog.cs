namespace BRIRETO.WinForms.Dialogs.Messages
{
    /// <summary> Which window a message or dialog is shown over </summary>
    public enum OwnerStyle
    {
        None,
        MainForm,
        LastFocused
    }

    /// <summary> Asks the user a question (injected where a message box must be replaceable) </summary>
    public interface IShowMessageDialog
    {
        bool ConfirmLocalized(OwnerStyle ownerStyle, string text, string header = null, bool hasYesNoButtons = true, bool showInTaskbar = false, params string[] args);
    }
}
