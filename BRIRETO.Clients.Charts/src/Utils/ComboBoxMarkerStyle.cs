/*
 * Combo box offering the MarkerStyle values through EnumExtCombo, adding no behaviour of its own.
 */
using BRIRETO.Clients.Charts.Details;
using BRIRETO.WinForms.ExtCombo;

namespace BRIRETO.Clients.Charts.Utils
{
    public class ComboBoxMarkerStyle : EnumExtCombo<MarkerStyle>
    {
        public ComboBoxMarkerStyle()
        {
        }
    }
}
