using System.Drawing;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.WinForms.Dialogs
{
    /// <summary> Edits the properties of an object in a property grid </summary>
    public class PropertyDialog : DialogBase
    {
        protected Controls.PropertyGrid propertyGrid;
        protected Panel panel1;
        protected Button btnClose;

        public PropertyDialog()
        {
            propertyGrid = new Controls.PropertyGrid { Dock = DockStyle.Fill, Name = "propertyGrid" };
            panel1 = new Panel { Dock = DockStyle.Bottom, Height = 40, Name = "panel1" };
            btnClose = new Button
            {
                Name = "btnClose",
                Text = Resources.Localize("OK"),
                DialogResult = DialogResult.OK,
                Anchor = AnchorStyles.Top | AnchorStyles.Right,
                Size = new Size(75, 23)
            };
            SuspendLayout();
            panel1.Controls.Add(btnClose);
            btnClose.Location = new Point(panel1.Width - btnClose.Width - 8, 8);
            Controls.Add(propertyGrid);
            Controls.Add(panel1);
            AcceptButton = btnClose;
            ClientSize = new Size(360, 440);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ResumeLayout();
        }

        /// <summary> Edit with a title that is localized first </summary>
        public static bool EditLocalized(object obj, string title) => Edit(obj, Resources.Localize(title));

        /// <summary> Shows the object's properties; true when closed with OK </summary>
        public static bool Edit(object obj, string title)
        {
            using (var dlg = new PropertyDialog())
            {
                dlg.Text = title;
                dlg.propertyGrid.SelectedObject = obj;
                return dlg.ShowDialog() == DialogResult.OK;
            }
        }
    }
}
