/*
 * Builds a Language menu with one checkable entry per available UI culture; clicking an entry
 * passes that culture to CultureManager.SetUICulture.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.WinForms.Docking
{
    /////////////////////////////////////////////////////////////////////////////////////////////
    internal sealed class LanguageSelectMenuItem : ToolStripMenuItem
    {
        /// <summary>
        /// Filled once by the static constructor and shared by every instance.
        /// </summary>
        public static List<CultureInfo> Cultures;

        static LanguageSelectMenuItem()
        {
            Cultures = new List<CultureInfo>(CultureManager.GetAvailableLanguages());
            // Ordinal comparison of the English names keeps the order independent of the current
            // culture.
            Cultures.Sort((x, y) => String.CompareOrdinal(x.EnglishName, y.EnglishName));
        }

        public LanguageSelectMenuItem()
        {
            Text = Resources.Localize("Language");
            Checked = false;
            Enabled = true;

            FillDropDowns();
        }

        private void FillDropDowns()
        {
            DropDownItems.Clear();
            foreach (CultureInfo info in Cultures)
            {
                // The caption pairs the language name, taken from the parent culture for specific
                // cultures (so for de-DE it is the English name of de), with the culture's display
                // name. The check mark reflects the selection at construction time only.
                ToolStripMenuItem menuItem = new ToolStripMenuItem(String.Format("{0} - {1}", info.IsNeutralCulture ? info.EnglishName : info.Parent.EnglishName, info.DisplayName))
                {
                    Tag = info, 
                    Checked = CultureManager.IsSelectedCulture(info)
                };
                // This event handler is never unregistered
                menuItem.Click += (s, e) => CultureManager.SetUICulture(((ToolStripMenuItem) s).Tag as CultureInfo, false);
                DropDownItems.Add(menuItem);
            }
        }
    }
}
