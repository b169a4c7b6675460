/*
 * A Panel implementing IStandardCaptionContainer, adding no members of its own.
 */
namespace BRIRETO.WinForms.Docking
{
    using System.Windows.Forms;

    public class DockFormPanel : Panel, IStandardCaptionContainer
    {
        public DockFormPanel()
        {
        }
    }
}
