/*
 * Base for every expression node. Operands live in Subs, and each tree-wide operation by default
 * forwards to them. IsMutable and HasFutureReference are true when any operand reports true, and
 * false when Subs is empty. EnforceSeries and Instantiate skip null operands, while Walk hands
 * each operand to WalkNull.
 */
using System.CodeDom;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Parser;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    /// <summary>
    ///     EasyLanguage expression
    /// </summary>
    internal abstract class Expression : Node
    {
        public Expression(SourceSpan SourceSpan) : base(SourceSpan)
        {
        }

        public abstract TypeDef Type { get; }

        public virtual bool IsMutable
        {
            get
            {
                foreach (var e in Subs)
                {
                    if (e.IsMutable) return true;
                }

                return false;
            }
        }

        public virtual bool HasFutureReference
        {
            get
            {
                foreach (var e in Subs)
                {
                    if (e.HasFutureReference) return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Null by default; an assignment treats a target with no base identifier as one that
        /// cannot be assigned.
        /// </summary>
        public virtual IdentifierExpression BaseIdentifier => null;

        public virtual void EnforceSeries(CompileContext context, int depth)
        {
            Subs.ForEach(e => e?.EnforceSeries(context, depth));
        }

        internal override void Walk(CompileContext context)
        {
            Subs.ForEach(e => WalkNull(e, context));
        }

        public virtual void Instantiate(CodeDomGenerator g)
        {
            Subs.ForEach(e => e?.Instantiate(g));
        }

        // Every expression should know how to generate CodeDom
        internal abstract CodeExpression Generate(CodeDomGenerator g);

        /// <summary>
        /// Operands in order. Subclasses index fixed positions, such as Subs[0] and Subs[1] for the
        /// binary and bars-ago expressions, and an entry may be null.
        /// </summary>
        internal readonly List<Expression> Subs = new List<Expression>();

        /// <summary>
        /// Yields the operands in Subs order, including null entries.
        /// </summary>
        public override IEnumerable<Node> Children()
        {
            foreach (var n in Subs)
            {
                yield return n;
            }
        }
    }
}
