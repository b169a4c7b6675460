/*
 * Menu item that opens the configuration of the dock container it was given; it is disabled when
 * no container is passed, and its caption is the localized form of a fixed text.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.WinForms.Docking
{
    internal class CustomizeToolMenuItem: ToolStripMenuItem
    {
        private readonly DockContainer DockContainer;

        public CustomizeToolMenuItem(DockContainer DockContainer)
        {
            this.DockContainer = DockContainer;
            Enabled = DockContainer != null;
            SetText();
        }
        
        private void SetText(CultureInfo culture = null)
        {
            Text = Resources.Localize("Customize...");
		}
        
        protected override void OnClick(EventArgs e)
        {
        	base.OnClick(e);
        	// The null check turns a click on an item without a container into a no-op.
        	if(DockContainer != null) DockContainer.Configure();
        }
    }
}
