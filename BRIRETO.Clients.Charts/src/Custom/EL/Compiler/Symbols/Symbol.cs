/*
 * Abstract base for every EL compiler symbol, holding its name, EL type, scope and compile target.
 * Subclasses decide history, mutability, assignment state and use, and how EnforceSeries reacts to
 * history reads. By default a symbol is referenced by its .NET name and declared as a field of its
 * .NET type.
 */
using System;
using System.CodeDom;
using BRIRETO.Clients.Charts.Custom.EL.AST;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols
{
    internal abstract class Symbol
    {
        public readonly CompileTarget Target;
        public readonly Scope Scope;
        public readonly string Name;
        TypeDef _type;

        protected Symbol(string name, TypeDef type, Scope scope, CompileTarget target)
        {
            Name = name;
            _type = type;
            Scope = scope;
            Target = target;
        }


        public virtual int ImageIndex { get { return 49; }}
        public virtual TypeDef Type { get { return _type;  } internal set { _type = value; } }
        /// <summary>
        /// Follows Type, so a subclass that overrides Type also changes this unless it overrides
        /// TypeNET as well.
        /// </summary>
        public virtual Type TypeNET { get { return Type.TypeNET; } }
        public virtual string NameNET
        {
            get
            {
                // The generated identifier is derived from Name by a Tools helper rather than used
                // as written.
                return Tools.ObfuscatedFormula(Name);
            }
        }

        internal virtual CodeExpression GetCodeDomReference(CodeDomGenerator g)
        {
            return new CodeVariableReferenceExpression(NameNET);
        }
  
        internal virtual CodeTypeMember GetCodeDomDeclaration()
        {
            return new CodeMemberField(TypeNET, NameNET) { Attributes = MemberAttributes.Static | MemberAttributes.Override };
        }

        public abstract bool CanKeepHistory { get; }
        public abstract bool IsMutable { get; } //setting value to the symbol
        public abstract AssignmentStatus IsAssigned { get; } //retrieving the value
        
        // setting to false, means the variable can be removed from code generated
        //    only (conditional or) backward series accessor read this value, for now
        public abstract bool Used { get; set; }
        /// <summary>
        /// Called when the symbol's history is read at the given lookback depth; the
        /// implementations here return an error message or null.
        /// </summary>
        internal abstract string EnforceSeries(CompileContext context, int depth);
        public virtual string ToExtString()
        {
            return string.Format("Name: {0}, Type: {1}; TypeNet: {2};  Scope: {3}, Target: {4}", Name, Type, TypeNET, Scope, Target);
        }
    }
}
