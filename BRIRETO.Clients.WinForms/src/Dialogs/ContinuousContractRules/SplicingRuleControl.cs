/*
 * Base for rule editor controls: subclasses return their edited result and report whether edits
 * are pending.
 */
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Dialogs.ContinuousContractRules
{
    public abstract class SplicingRuleControl : UserControl
    {
        public abstract object GetResult();
        public virtual bool IsChanged { get; protected set; }
    }
}
