/*
 * The length name of an array input (Inputs: Arr[MaxSize](NumericArrayRef)): reads the upper
 * bound of the passed array in one dimension.
 */
using System.CodeDom;

namespace BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols
{
    internal class ArrayLengthAccessorVariable : Symbol
    {
        private readonly string _arrayNameNET;
        private readonly int _rank;
        private readonly bool _singleDimension;

        public ArrayLengthAccessorVariable(string name, string arrayNameNET, int rank, bool singleDimension)
            : base(name, TypeDef.NumericSimple, Scope.Local, Runtime.CompileTarget.Function)
        {
            _arrayNameNET = arrayNameNET;
            _rank = rank;
            _singleDimension = singleDimension;
        }

        internal override CodeExpression GetCodeDomReference(CodeDomGenerator g)
        {
            var array = new CodeVariableReferenceExpression(_arrayNameNET);
            CodeExpression length = _singleDimension
                ? (CodeExpression)new CodePropertyReferenceExpression(array, "Length")
                : new CodeMethodInvokeExpression(array, "GetLength", new CodePrimitiveExpression(_rank));
            return new CodeBinaryOperatorExpression(length, CodeBinaryOperatorType.Subtract, new CodePrimitiveExpression(1));
        }

        internal override CodeTypeMember GetCodeDomDeclaration() => null;

        internal override string EnforceSeries(CompileContext context, int depth) => "Array length has no history";

        public override bool CanKeepHistory => false;
        public override bool IsMutable => false;
        public override AssignmentStatus IsAssigned => AssignmentStatus.Unambiguously;
        public override bool Used { get; set; }
    }
}
