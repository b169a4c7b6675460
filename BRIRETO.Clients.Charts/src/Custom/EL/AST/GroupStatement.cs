/*
 * Holds an ordered list of sub-statements that forms a block, and ForStatement builds on it. Walk
 * forwards each pass to every sub-statement and reports a null entry as a syntax error. Generation
 * skips null entries, and in the Constructor and VarInitializer passes it keeps only declaration
 * statements. ToString indents the children's text by one tab.
 */
using System.CodeDom;
using System.Collections.Generic;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols;
using SourceSpan = BRIRETO.Clients.Charts.Custom.EL.Parser.SourceSpan;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    internal class GroupStatement : Statement
    {
        /// <summary>
        /// Null entries count too, so a group holding only an unparsed statement is not empty.
        /// </summary>
        public bool IsEmpty { get { return Subs.Count == 0; } }

        internal override void Walk(CompileContext context)
        {
            foreach (Statement sub in Subs)
            {
                if (sub == null)
                    context.Errors.Add(new EasyLanguageError(context.CodeSmallUnit.StartLocation, ErrorCode.SyntaxError, "unknown statement"));
                else
                    sub.Walk(context);
            }
        }


        internal override IEnumerable<CodeStatement> Generate(CodeDomGenerator g)
        {
            foreach (var statement in GenerateSubs(g))
            {
                if (statement != null)
                    yield return statement;
            }
        }


        internal IEnumerable<CodeStatement> GenerateSubs(CodeDomGenerator g)
        {
            foreach (Statement sub in Subs)
            {
                if (sub == null)
                    continue;
                // In the Constructor and VarInitializer passes only the exact types Statement,
                // VarDeclStatement, InputDeclStatement and ArrayDeclStatement are generated; the
                // comparison is on exact type, so subclasses of these are skipped.
                if ((g.Pass == CodeDomPass.Constructor || g.Pass == CodeDomPass.VarInitializer)
                    && !(sub.GetType() == typeof(Statement)
                        || sub.GetType() == typeof(VarDeclStatement)
                        || sub.GetType() == typeof(InputDeclStatement)
                        || sub.GetType() == typeof(ArrayDeclStatement)))
                    continue;

                var arr = sub.Generate(g);
                foreach (var item in arr)
                {
                    if (item != null)
                        yield return item;
                }
            }
        }


        internal void Add(Statement sub)
        {
            Subs.Add(sub);
        }

        public override IEnumerable<Node> Children()
        {
            foreach (Node child in Subs)
                yield return child;
        }


        public override string ToString()
        {
            string result = string.Empty;
            foreach (Statement child in Subs)
            {
                if (child != null)
                {
                    // Every newline in the child's text becomes newline plus tab. If that leaves a
                    // trailing tab it is cut, so "a;\n" becomes "a;\n\t" and then "a;\n".
                    result += child.ToString().Replace("\n", "\n\t");
                    if (result.EndsWith("\n\t"))
                        result = result.Substring(0, result.Length - 1);
                }
                else
                    result += "UnknownStatement; ";
            }
            return result + "\n";
        }


        public override bool IsCollapsible { get { return true; } }


        /// <summary>
        /// The list may contain nulls, and every member above checks for them.
        /// </summary>
        internal readonly List<Statement> Subs = new List<Statement>();
    }
}
