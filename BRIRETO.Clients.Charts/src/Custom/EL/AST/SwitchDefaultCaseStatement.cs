/*
 * Represents the default branch of a switch, which is one of the switch's statements. Its Walk
 * walks the body with one more break scope open.
 */
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using System.CodeDom;
using System.Collections.Generic;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    internal class SwitchDefaultCaseStatement : GroupStatement
    {
        public SwitchDefaultCaseStatement()
        {
        }

        internal override IEnumerable<CodeStatement> Generate(CodeDomGenerator g)
        {
            yield break;
        }

        internal override void Walk(CompileContext context)
        {
            // The counter is raised only while the body is walked. The finally restores it even if
            // a child walk throws, so enclosing statements see the original count.
            context.BreakScopes++;
            try
            {
                base.Walk(context);
            }
            finally
            {
                context.BreakScopes--;
            }
        }
    }
}
