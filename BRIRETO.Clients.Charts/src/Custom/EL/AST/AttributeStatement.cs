/*
 * Carries a name/value attribute through compilation. On each pass Walk reports MisusedAttribute
 * when either part is missing and otherwise hands the attribute to the compile context. Generate
 * emits no statements.
 */
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Parser;
using System.CodeDom;
using System.Collections.Generic;


namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    #region Attribute

    internal class AttributeStatement : Statement
    {
        public readonly string Name;
        public readonly object Value;

        public AttributeStatement(string Name, object Value)
        {
            this.Name = Name;
            this.Value = Value;
        }

        internal override void Walk(CompileContext context)
        {
            // When either part is null the context never receives the incomplete attribute.
            if (Name == null || Value == null)
            {
                context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.MisusedAttribute, "unknown"));
                return;
            }

            context.WalkAttribute(this);
        }

        internal override IEnumerable<CodeStatement> Generate(CodeDomGenerator g)
        {
            yield break;
        }
    }

    #endregion
}
