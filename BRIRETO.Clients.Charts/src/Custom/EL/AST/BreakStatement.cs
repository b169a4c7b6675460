/*
 * Emits a raw break; snippet. During symbol lookup it reports UnexpectedBreak when the context has
 * no open break scope, meaning BreakScopes is zero.
 */
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using System.CodeDom;
using System.Collections.Generic;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    internal class BreakStatement : Statement
    {
        internal override void Walk(CompileContext context)
        {
            switch (context.CompilePass)
            {
                case CompilePass.SymbolLooking:
                    if (context.BreakScopes == 0)
                    {
                        context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.UnexpectedBreak));
                    }
                    break;
            }

            base.Walk(context);
        }

        internal override IEnumerable<CodeStatement> Generate(CodeDomGenerator g)
        {
            // The literal text goes out unchanged, then passes through the generator's PostProcess
            // together with this statement.
            var ret = new CodeSnippetStatement("break;");
            yield return g.PostProcess(ret, this);
        }
    }
}
