/*
 * Specializes the enum combo base for ExecutionMode values, adding no members.
 */
using BRIRETO.WinForms.ExtCombo;

namespace BRIRETO.Clients.Charts.Custom.Strategy.UI
{
    internal class ExecutionModeCombo : EnumExtCombo<ExecutionMode>
    {
    }
}
