/*
 * Extends the persisted dialog settings with the form's window state, marked for XML
 * serialization.
 */
using System.Xml.Serialization;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.WinForms.Docking
{
  /////////////////////////////////////////////////////////////////////////////////////////////
  [XmlSerializable]
  public class FormStorage : DialogStorage
  {
    public FormWindowState WindowState;
  }
}
