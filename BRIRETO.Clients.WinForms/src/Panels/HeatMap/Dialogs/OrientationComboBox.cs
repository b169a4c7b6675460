/*
 * A combo box that lists the values of the Windows Forms Orientation enum and adds no behavior of
 * its own.
 */
using System.Windows.Forms;
using BRIRETO.WinForms.ExtCombo;

namespace BRIRETO.Clients.WinForms.Panels.HeatMap.Dialogs
{
    public sealed class OrientationComboBox : EnumExtCombo<Orientation>
    {
        public OrientationComboBox()
        {
        }
    }
}
