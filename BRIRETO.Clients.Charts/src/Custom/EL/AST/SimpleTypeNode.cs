/*
 * Leaf syntax node that holds a declared type; its TypeDef can be turned into an array type once a
 * rank is known.
 */
using System.Collections.Generic;
using BRIRETO.Clients.Charts.Custom.EL.Parser;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    internal class SimpleTypeNode : Node
    {
        //Here type and optionally rank
        public TypeDef TypeDef;

        public SimpleTypeNode(SourceSpan span, TypeDef typeDef) 
            : base(span)
        {
            this.TypeDef = typeDef;
        }

        public override string ToString()
        {
            return string.Format("{0}", this.TypeDef);
        }

        internal override void Walk(CompileContext context)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Keeps the primitive type and the ByRef flag but forces ComplexType.Array with the given
        /// rank, replacing the TypeDef instance rather than changing it.
        /// </summary>
        internal void UpdateArrayRank(int arrayRank)
        {
            TypeDef = new TypeDef(this.TypeDef.PrimitiveType, ComplexType.Array, this.TypeDef.ByRef, arrayRank);
        }

        public override IEnumerable<Node> Children()
        {
            yield break;
        }
    }
}
