/*
 * Carries comment text and emits it as a single CodeDom comment statement, with no code around it.
 */
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using System.CodeDom;
using System.Collections.Generic;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    internal class CommentStatement : Statement
    {
        /// <summary>
        /// The text is passed to CodeCommentStatement as it is.
        /// </summary>
        public readonly string Comment;

        public CommentStatement(string Comment)
        {
            this.Comment = Comment;
        }

        internal override IEnumerable<CodeStatement> Generate(CodeDomGenerator g)
        {
            yield return new CodeCommentStatement(Comment);
        }
    }
}
