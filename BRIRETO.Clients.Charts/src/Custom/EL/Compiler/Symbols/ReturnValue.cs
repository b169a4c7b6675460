/*
 * The function's return value, always emitted under the .NET name ret_value. It is numeric by
 * default. When SimpleReturnValue is set, it reports a Simple numeric type and gets a field
 * declaration; otherwise no declaration is produced.
 */
using System.CodeDom;

namespace BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols
{
    internal class ReturnValue : Variable
    {
        internal bool SimpleReturnValue;
        public ReturnValue(string Name) : base(Name, TypeDef.Numeric, Scope.Local) {}

        public override string NameNET
        {
            get{return "ret_value";}
        }

        public override TypeDef Type
        {
            get { return SimpleReturnValue ? TypeDef.NumericSimple : base.Type; }
            internal set
            {
                base.Type = value;
            }
        }
        internal override CodeTypeMember GetCodeDomDeclaration() { return SimpleReturnValue ? base.GetCodeDomDeclaration() : null; }
    }
}
