/*
 * Enum combo for Pyramiding values that shows localized descriptive text instead of enum names. It
 * passes a shared nested formatter instance to the base class, and that formatter maps each known
 * value to its label.
 */
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtCombo;
using BRIRETO.WinForms.ExtList.Formats;

namespace BRIRETO.Clients.Charts.Custom.Strategy.UI
{
    internal class PyramidingCombo : EnumExtCombo<Pyramiding>
    {
        public PyramidingCombo() : base(Singleton<PyraFormatter>.Instance) { }

        private class PyraFormatter : Formatter<Pyramiding>
        {
            public override string Format(Pyramiding item)
            {
                switch (item)
                {
                    case Pyramiding.Single: return Resources.Localize("Single Entry");
                    case Pyramiding.ByOrderName: return Resources.Localize("One Entry For Each Signal");
                    case Pyramiding.NoLimits: return Resources.Localize("Multiple Entries");
                    // A value outside the three known cases is shown as an empty string.
                    default: return string.Empty;
                }
            }
        }
    }
}
