using System;
using System.Collections.Generic;
using BRIRETO.Clients.Charts.Custom.EL.Parser;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    internal abstract class Node
    {
        /// <summary>
        /// Location of token in source text
        /// </summary>
        public readonly SourceSpan SourceSpan;

        /// <summary>
        /// Inner value checker
        /// </summary>
        /// <param name="context"></param>
        internal abstract void Walk(CompileContext context);

        public abstract IEnumerable<Node> Children();

        /// <summary>
        /// Contstructor
        /// </summary>
        /// <param name="SourceSpan">Bounds of node in source text</param>
        protected Node(SourceSpan SourceSpan)
        {
            this.SourceSpan = SourceSpan;
        }

        /// <summary>
        /// Inner type checking helper
        /// </summary>
        /// <param name="Target">Target node type</param>
        /// <param name="Another">Type to transform to Target</param>
        /// <param name="context">Scopes and symboltale to operate with</param>
        /// <returns>True if types of Another and Target are matching</returns>
        internal bool CheckCast(Expression Target, Expression Another, CompileContext context) { return CheckCast(Target.Type, Another.Type, context, ErrorCode.IncorrectCasting); }

        /// <summary>
        /// Inner type checking helper
        /// </summary>
        /// <param name="TargetType">Target type</param>
        /// <param name="AnotherType">Type to transform to Target</param>
        /// <param name="context">Scopes and symboltale to operate with</param>
        /// <param name="code">Error code to report on mismatch</param>
        /// <returns>True if types of Another and Target are matching</returns>
        internal bool CheckCast(TypeDef TargetType, TypeDef AnotherType, CompileContext context, ErrorCode code)
        {
            if (!AnotherType.IsConvertedTo(TargetType))
            {
                context.Errors.Add(new EasyLanguageError(SourceSpan.Start, code, AnotherType, TargetType));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Quotes stripper
        /// </summary>
        /// <param name="text">Text drop heading and tailing quotes</param>
        /// <returns>Text without quotes</returns>
        public static string StripQuotes(string text)
        {
            if (!string.IsNullOrEmpty(text) && text.Length > 1)
                if (text[0] == '"' && text[text.Length - 1] == '"')
                    text = text.Substring(1, text.Length - 2);
            
            return text;
        }

        /// <summary>
        /// Not null checker
        /// </summary>
        /// <param name="e">Node to check</param>
        /// <param name="context">Scopes and symboltale to operate with</param>
        internal static void WalkNull(Expression e, CompileContext context)
        {
            if (e != null) e.Walk(context);
        }

        internal virtual string GetQuickInfoText(object param) { return null; }

        public virtual bool IsCollapsible { get { return false; } } 
    }
}
