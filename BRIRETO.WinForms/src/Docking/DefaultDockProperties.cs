/*
 * Holds six on/off docking options and saves them to, and restores them from, XML as attributes of
 * one DefaultDockProperties element. WriteState writes an attribute only when its value differs
 * from what ReadState assumes for a missing attribute, so the element carries just the options
 * that are not at their read defaults.
 */
namespace BRIRETO.WinForms.Docking
{
    using System.Xml;

    public class DefaultDockProperties
    {
        public bool Dockable = true;
        public bool Independent = true;
        public bool FullDate = false;
        public bool MenuBar = true;
        public bool StatusBar = true;
        public bool TopMost = false;

        /// <summary>
        /// The element is closed in finally, so the writer stays balanced even if an attribute
        /// write throws. bool.ToString writes "True" or "False", which ReadState's bool.Parse
        /// accepts.
        /// </summary>
        public void WriteState(XmlWriter state)
        {
            state.WriteStartElement("DefaultDockProperties");
            try
            {
                if (!this.Independent)
                {
                    state.WriteAttributeString("Independent", this.Independent.ToString());
                }
                if (!this.StatusBar)
                {
                    state.WriteAttributeString("StatusBar", this.StatusBar.ToString());
                }
                if (!this.TopMost)
                {
                    state.WriteAttributeString("TopMost", this.TopMost.ToString());
                }
                if (!this.Dockable)
                {
                    state.WriteAttributeString("Dockable", this.Dockable.ToString());
                }
                if (!this.MenuBar)
                {
                    state.WriteAttributeString("MenuBar", this.MenuBar.ToString());
                }
                if (this.FullDate)
                {
                    state.WriteAttributeString("FullDate", this.FullDate.ToString());
                }
            }
            finally
            {
                state.WriteEndElement();
            }
        }

        /// <summary>
        /// Looks for a DefaultDockProperties child of the given element; if there is none, the
        /// fields keep their current values. A missing attribute reads as true, except FullDate,
        /// which reads as false. A present value goes through bool.Parse, so text that is not a
        /// boolean throws FormatException.
        /// </summary>
        public void ReadState(XmlElement state)
        {
            state = state.SelectSingleNode("DefaultDockProperties") as XmlElement;
            if (state != null)
            {
                this.Independent = (state.Attributes["Independent"] == null) || bool.Parse(state.Attributes["Independent"].Value);
                this.StatusBar = (state.Attributes["StatusBar"] == null) || bool.Parse(state.Attributes["StatusBar"].Value);
                this.TopMost = (state.Attributes["TopMost"] == null) || bool.Parse(state.Attributes["TopMost"].Value);
                this.Dockable = (state.Attributes["Dockable"] == null) || bool.Parse(state.Attributes["Dockable"].Value);
                this.MenuBar = (state.Attributes["MenuBar"] == null) || bool.Parse(state.Attributes["MenuBar"].Value);
                this.FullDate = (state.Attributes["FullDate"] != null) && bool.Parse(state.Attributes["FullDate"].Value);
            }
        }
    }
}
