/*
 * Wraps a ContractLookup so it can sit on a ToolStrip, showing its selected contract as Value and
 * re-raising its SelectedValueChanged as ValueChanged. The parameterless constructor builds the
 * hosted control with the option-chain button hidden, and the named constructor chains to it.
 * Event wiring follows the base class's subscribe and unsubscribe hooks, so handlers stay attached
 * only while the control is hosted.
 */
using BRIRETO.Api.Contracts;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace BRIRETO.Clients.WinForms.Controls
{
    public class ContractValueChangedEventArgs : EventArgs
    {
        public IContract Contract { get; set; }
    }

    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip)] 
    public class ToolStripContractLookup : ToolStripControlHost
    {

        public ToolStripContractLookup()
                : base(CreateControlInstance())
        {
        }

        public ToolStripContractLookup(string name)
            : this() => this.Name = name;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public ToolStripContractLookup(Control c) : base(c)
        {
            // Passing in an outside control is rejected, so the usable constructors host only the
            // control built by CreateControlInstance.
            throw new NotSupportedException();
        }

        public event EventHandler ValueChanged;

        static Control CreateControlInstance() => new ContractLookup()
        {
            ShowOptionChainButton = false
        };

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ContractLookup ContractLookup
        {
            get
            {
                // This yields null if the hosted control is not a ContractLookup, and Value would
                // then fail when it dereferences it.
                return Control as ContractLookup;
            }
        }

        protected override Size DefaultSize
        {
            get { return new Size(100, 21); }
        }

        public IContract Value
        {
            get
            {
                return ContractLookup.SelectedValue; 
            }
            set
            {
                ContractLookup.SelectedValue = value;
            }
        }

        protected override void OnSubscribeControlEvents(Control control)
        {
            if (control is ContractLookup ctr)
            {
                // The type check limits wiring to ContractLookup instances, and the matching
                // removal below keeps subscriptions balanced.
                ctr.SelectedValueChanged += Control_ValueChanged;
            }
            base.OnSubscribeControlEvents(control);
        }

        protected override void OnUnsubscribeControlEvents(Control control)
        {
            if (control is ContractLookup ctr)
            {
                ctr.SelectedValueChanged -= Control_ValueChanged;
            }
            base.OnUnsubscribeControlEvents(control);
        }

        protected override Padding DefaultMargin
        {
            get { return new Padding(1, 2, 0, 0); }
        }

        void Control_ValueChanged(object sender, EventArgs e)
        {
            // The sender becomes the host item rather than the inner control, and the original
            // event args pass through unchanged.
            ValueChanged?.Invoke(this, e);
        }

        /// <summary>
        /// With no selected contract, Value is null and the text falls back to "Empty".
        /// </summary>
        public override string ToString() => Value?.ToString() ?? "Empty";
    }

}
