/*
 * Hosts a standard CheckBox inside a tool strip and exposes its Checked state and a CheckedChanged
 * event. The host forwards the inner control's CheckedChanged to its own event, hooking and
 * unhooking the handler whenever the base class subscribes or unsubscribes the hosted control's
 * events.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace BRIRETO.WinForms.Docking.ToolStrips
{
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip)]
    public class ToolCheckBox : ToolStripControlHost
    {
        public CheckBox CheckBoxControl => Control as CheckBox;

        /// <summary>
        /// Hidden serialization keeps the designer from writing Checked into generated code, since
        /// the value lives on the inner CheckBox.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(false)]        
        public bool Checked    
        { 
            get => CheckBoxControl.Checked;
            set => CheckBoxControl.Checked = value;
        }
        
        /// <summary>
        /// Three pixels of top padding and a transparent background make the box sit in the strip
        /// row with the strip painted behind it.
        /// </summary>
        public ToolCheckBox()
            : base(new CheckBox {
                Padding = new Padding(0, 3, 0, 0), 
                BackColor = System.Drawing.Color.Transparent
            })
        {}

        //Add a new event for it and pass it as just a wrapper.
        public event EventHandler CheckedChanged;
        
        /// <summary>
        /// Re-raises with this host as sender, so subscribers see the ToolCheckBox rather than the
        /// inner CheckBox.
        /// </summary>
        public void OnCheckedChanged(object sender, EventArgs e)
        {
            CheckedChanged?.Invoke(this, e);
        }

        protected override void OnSubscribeControlEvents(Control control)
        {
            base.OnSubscribeControlEvents(control);
            (control as CheckBox).CheckedChanged += OnCheckedChanged;
        }

        protected override void OnUnsubscribeControlEvents(Control control)
        {
            base.OnUnsubscribeControlEvents(control);
            (control as CheckBox).CheckedChanged -= OnCheckedChanged;
        }    
    }
}
