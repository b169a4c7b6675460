/*
 * Builds an alert fluently: each With/On method stores one setting and returns the same instance,
 * and Alert passes every stored value to MessageDialog.Alert. Unless changed, the alert is
 * modeless, with no owner, action, sound or taskbar button. Only the owner, the text and the close
 * callback can be set here.
 */
using System;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Dialogs.Messages
{
    public class MessageDialogAlerter
    {
        /// <summary>
        /// True by default, so Alert returns the open dialog rather than null.
        /// </summary>
        private bool _modeless = true;
        private Form _owner = null;
        private string _alerttext = null;
        private string _formheader = null;
        private Action _action = null;
        private string _actiontext = null;
        private string _sound = null;
        private bool _soundLoop = false;
        private Action _closeCallback = null;
        private bool _showInTaskbar = false;

        /// <summary>
        /// Each call opens a new dialog built from the current settings.
        /// </summary>
        public MessageDialog Alert()
        {
            return MessageDialog.Alert(
                owner: _owner,
                alerttext: _alerttext,
                formheader: _formheader,
                action: _action,
                actiontext: _actiontext,
                sound: _sound,
                soundLoop: _soundLoop,
                modeless: _modeless,
                closeCallback: _closeCallback,
                showInTaskbar: _showInTaskbar);
        }

        public MessageDialogAlerter WithOwner(Form form)
        {
            _owner = form;
            return this;
        }

        public MessageDialogAlerter WithText(string text)
        {
            _alerttext = text;
            return this;
        }

        /// <summary>
        /// The text is localized immediately, so it is fixed at call time.
        /// </summary>
        public MessageDialogAlerter WithLocalizedText(string format, params string[] args)
        {
            _alerttext = BRIRETO.WinForms.Classes.Resources.Localize(format, args);
            return this;
        }

        public MessageDialogAlerter OnClose(Action closeCallback)
        {
            _closeCallback = closeCallback;
            return this;
        }
    }
}
