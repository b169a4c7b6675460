/*
 * A DomainUpDown that raises Up or Down after the base control has handled the matching spin
 * button, so handlers see the selection as it stands after the step.
 */
using System;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Controls
{
    public class KiloNumberUpDown : DomainUpDown
    {
        public event EventHandler<EventArgs> Up;

        private void RaiseUp(EventArgs e)
        {
            Up?.Invoke(this, e);
        }

        public event EventHandler<EventArgs> Down;

        private void RaiseDown(EventArgs e)
        {
            Down?.Invoke(this, e);
        }

        public override void UpButton()
        {
            base.UpButton();
            RaiseUp(EventArgs.Empty);
        }

        public override void DownButton()
        {
            base.DownButton();
            RaiseDown(EventArgs.Empty);
        }
    }
}
