/*
 * Watches a form's input controls and raises one TicketChanged event for any edit. It walks the
 * control tree, attaching to the change event that fits each input type and recursing into group
 * boxes and panels. Add attaches later controls the same way. While suspended, edits are dropped,
 * and ResumeMonitor fires once to cover them.
 */
using System;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Controls;

namespace BRIRETO.Clients.WinForms.Classes
{
    public class TicketUpdateMonitor
    {
        public event EventHandler TicketChanged;

        /// <summary>
        /// When set, OnTicketChanged swallows control events.
        /// </summary>
        private bool _monitorSuspended;

        public TicketUpdateMonitor(Control control, EventHandler handler)
        {
            SubscribeTicketChanges(control);
            if (handler != null)
                TicketChanged += handler;
        }

        private void SubscribeTicketChanges(Control container)
        {
            foreach (Control control in container.Controls)
            {
                var comboBox = control as ComboBox;
                if (comboBox != null)
                {
                    // A drop-down list changes only by selection, while an editable combo also
                    // changes by typing, so its text is tracked.
                    if (comboBox.DropDownStyle == ComboBoxStyle.DropDownList)
                        comboBox.SelectedValueChanged += OnTicketChanged;
                    else
                        comboBox.TextChanged += OnTicketChanged;
                    continue;
                }
                var lookup = control as ContractLookup;
                if (lookup != null)
                {
                    lookup.SelectedValueChanged += OnTicketChanged;
                    continue;
                }
                var checkBox = control as CheckBox;
                if (checkBox != null)
                {
                    checkBox.CheckedChanged += OnTicketChanged;
                    continue;
                }
                var radioButton = control as RadioButton;
                if (radioButton != null)
                {
                    // Radio buttons raise CheckedChanged both on the one turned off and the one
                    // turned on. Reporting only the checked one gives one event per switch.
                    var currButton = radioButton;
                    currButton.CheckedChanged += 
                        (sender, args) =>
                        {
                            if (currButton.Checked)
                                OnTicketChanged(sender, args);
                        };
                    continue;
                }
                // UpDownBase covers numeric and domain up-down controls.
                if (control is TextBox || control is UpDownBase)
                {
                    control.TextChanged += OnTicketChanged;
                    continue;
                }
                // Only GroupBox and Panel children are searched. Controls inside other container
                // types are not watched.
                if (control is GroupBox || control is Panel)
                    SubscribeTicketChanges(control);
            }
        }

        private void OnTicketChanged(object sender, EventArgs eventArgs)
        {
            // The event is raised with the monitor as sender and empty arguments, so handlers
            // cannot tell which control changed.
            if(!_monitorSuspended)
                TicketChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Suspends the monitor firing TicketChanged event.
        /// </summary>
        public void SuspendMonitor()
        {
            _monitorSuspended = true;
        }

        /// <summary>
        /// Resumes the monitor after suspension.
        /// Always fires TicketChanged event once to account for any changes while the monitor was suspended.
        /// </summary>
        public void ResumeMonitor()
        {
            _monitorSuspended = false;
            // Fires even if nothing changed while suspended.
            OnTicketChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Handlers are never detached, so adding the same control twice makes its edits fire
        /// twice.
        /// </summary>
        public void Add(Control control)
        {
            SubscribeTicketChanges(control);
        }
    }
}
