/*
 * Models an input parameter of a compiled EL function or indicator: a variable that always counts
 * as assigned, keeps no history and can be marked as having an editable type. When it is editable,
 * the reported EL Type is narrowed for strings and bools with constant defaults, and EditableType
 * picks the .NET type that holds the user-editable value. Code references then cast from that
 * stored type back to TypeNET. GetCodeDomParam turns the input into a generated method or
 * constructor parameter.
 */
using System;
using System.CodeDom;
using BRIRETO.Clients.Charts.Custom.Utils.ExpressionParameters;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.Custom.EL.AST;
using BRIRETO.Clients.Charts.Utils;
using Tools = BRIRETO.Clients.Charts.Utils.Tools;

namespace BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols
{
    internal class Input : Variable
    {
        public readonly bool IsParams, editableType;
        public readonly Expression Initial;
        /// <summary>
        /// Used for declared inputs with a default expression; the scope is always Local and the
        /// input is never a params input.
        /// </summary>
        public Input(string Name, TypeDef Type, Expression initial, bool editableType) : this(Name, Type, Scope.Local, false, editableType)
        {
            this.Initial = initial;
        }

        /// <summary>
        /// This overload leaves Initial null, which the Type getter treats like a constant bool
        /// default.
        /// </summary>
        public Input(string Name, TypeDef Type, Scope scope, bool IsParams, bool editableType)
            : base(Name, Type, scope)
        {
            Assigned = true; // built in variables are assigned
            this.IsParams = IsParams;
            this.editableType = editableType;
        }

        public override bool CanKeepHistory { get { return false; } }
        
        public bool IsRetValue
        {
            get
            {
                return 
                    Type.ComplexType == ComplexType.None
                    && Type.ByRef
                    && Name == "ret_value";
            }
        }

        internal CodeParameterDeclarationExpression GetCodeDomParam(bool forCtor)
        {
            var t = TypeNET;
            // For constructor parameters only, a primitive or numeric type that is neither by-ref
            // nor Simple becomes a Series parameter; method parameters keep TypeNET.
            if ((t.IsPrimitive || t == typeof (EL.Runtime.numeric))
                && !Type.ByRef && forCtor && Type.ComplexType != ComplexType.Simple)
            {
                t = typeof (BRIRETO.Clients.Charts.TimeSeries.Series);
            }
            return new CodeParameterDeclarationExpression(new CodeTypeReference(t), NameNET);
        }

        /// <summary>
        /// Checks run in order, so a numeric series matches first. A Simple bool gives bool and any
        /// other bool gives ExpressedParameterSeries. A non-Simple type not matched earlier gives
        /// ExpressedParameterDouble, and anything else gives double. Type here is the overridden
        /// getter below.
        /// </summary>
        public Type EditableType {
            get {
                var t = typeof (double);
                if (Type.IsEqual(TypeDef.NumericSeries))
                    t = typeof(ExpressedParameterSeries);
                else if (Type.PrimitiveType == PrimitiveType.Bool) {
                    if (Type.ComplexType != ComplexType.Simple)
                        t = typeof(ExpressedParameterSeries);
                    else
                        t = typeof(bool);
                }
                else if (Type.PrimitiveType == PrimitiveType.String)
                    t = typeof(string);
                else if (Type.PrimitiveType == PrimitiveType.Integer)
                    t = typeof(int);
                else if (Type.PrimitiveType == PrimitiveType.Color)
                    t = typeof(StoredColor);
                else if (Type.ComplexType != ComplexType.Simple)
                    t = typeof(ExpressedParameterDouble);
                return t;
            }
        }

        internal override CodeExpression GetCodeDomReference(CodeDomGenerator g) {
            // Only editable inputs whose stored type differs from TypeNET get the cast, which
            // converts the stored value back to the type the generated code expects.
            if (editableType && EditableType != TypeNET)
                return new CodeCastExpression(TypeNET, base.GetCodeDomReference(g));
            
            return base.GetCodeDomReference(g);
        }        

        public override TypeDef Type
        {
            get
            {
                TypeDef tOrg = base.Type;
                if (editableType)
                {
                    if (tOrg.PrimitiveType == PrimitiveType.String)
                        return TypeDef.String;

                    if (tOrg.PrimitiveType == PrimitiveType.Bool)
                    {
                        // A bool input with no default or with a bool constant default is reported
                        // as a Simple bool; any other default expression keeps the declared type.
                        if (Initial == null || Initial is BoolConstExpression)
                            return TypeDef.BoolSimple;

                        return tOrg;
                    }

                }
                return tOrg;
            }internal set { base.Type = value; }
        }
        
        public override Type TypeNET
        {
            get
            {
                var t = base.TypeNET;
                // Non-by-ref numeric inputs are passed as Series, matching the widening in
                // GetCodeDomParam.
                if (t == typeof(EL.Runtime.numeric) && !Type.ByRef)
                    t = typeof(BRIRETO.Clients.Charts.TimeSeries.Series);

                return t;
            }
        }

        public override AssignmentStatus IsAssigned { get { return AssignmentStatus.Unambiguously; } }
        
    }
}
