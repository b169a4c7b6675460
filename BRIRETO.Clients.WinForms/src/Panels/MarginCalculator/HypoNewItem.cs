/*
 * Defines a single placeholder row, shown as "+" with a localized add prompt.
 */
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Panels.MarginCalculator
{
    internal class HypoNewItem : HypoBase
    {
        public static readonly string Text = "+";
        public static readonly string AddPrompt = Resources.Localize("Add");
        public static readonly HypoNewItem Instance = new HypoNewItem();

        /// <summary>
        /// The private constructor keeps Instance the only object.
        /// </summary>
        private HypoNewItem()
        {
        }
    }
}
