/*
 * Base for executable statements. Each statement must generate CodeDOM statements, while Walk and
 * Children default to doing nothing and having no children.
 */
using System.Collections.Generic;
using System.CodeDom;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    internal abstract class Statement : Node
    {
        public Statement()
            : base(new Parser.SourceSpan(new Parser.SourceLocation(0, 0), new Parser.SourceLocation(0, 0)))
        { }

        //Stage of the building Symbol Looking Table and Type Adjusting
        internal override void Walk(CompileContext context)
        {
        }

        /// <summary>
        /// Buffers a lazily yielded sequence, such as the output of GenerateSubs, into the array
        /// that CodeDOM constructors take.
        /// </summary>
        protected static T[] ToArray<T>(IEnumerable<T> en)
        {
            List<T> list = new List<T>();
            foreach (T n in en)
                list.Add(n);
            return list.ToArray();
        }

        internal abstract IEnumerable<CodeStatement> Generate(CodeDomGenerator g);

        /// <summary>
        /// Walks a statement as a branch. The finally block pops the branch even when Walk throws,
        /// which keeps the branch stack balanced.
        /// </summary>
        internal static void ConditionalWalk(Statement s, CompileContext context)
        {
            context.PushBranch(s);

            try
            {
                s.Walk(context);
            }
            finally
            {
                context.PopBranch();
            }
        }

        // Обязательное для Node
        public override IEnumerable<Node> Children()
        {
            yield break;
        }
    }
}
