/*
 * The compile-time type of an EasyLanguage symbol or expression: a primitive (numeric, true/false,
 * string, integer, colour), a shape (None until known, Simple, Series or Array), a by-reference flag
 * and an array rank. TypeNET gives the runtime type the generated code uses: series and by-ref
 * values live in numeric / StringSeries objects, plain ones in double, bool, string, int and
 * StoredColor, arrays in T[] / T[,] / T[,,]. .NET member types convert to TypeDef for the symbols
 * read from the runtime library.
 */
using System;
using System.Drawing;
using System.Linq;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.TimeSeries;

namespace BRIRETO.Clients.Charts.Custom.EL.Compiler
{
    internal class TypeDef
    {
        public readonly PrimitiveType PrimitiveType;
        public readonly ComplexType ComplexType;
        public readonly bool ByRef;
        public readonly int ArrayRank;

        public TypeDef(PrimitiveType primitiveType, ComplexType complexType, bool byRef, int arrayRank)
        {
            PrimitiveType = primitiveType;
            ComplexType = complexType;
            ByRef = byRef;
            ArrayRank = complexType == ComplexType.Array ? Math.Max(1, arrayRank) : 0;
        }

        public TypeDef(PrimitiveType primitiveType, ComplexType complexType) : this(primitiveType, complexType, false, 0) { }

        public static readonly TypeDef Void = new TypeDef(PrimitiveType.Void, ComplexType.None);
        public static readonly TypeDef Numeric = new TypeDef(PrimitiveType.Numeric, ComplexType.None);
        public static readonly TypeDef NumericSimple = new TypeDef(PrimitiveType.Numeric, ComplexType.Simple);
        public static readonly TypeDef NumericSeries = new TypeDef(PrimitiveType.Numeric, ComplexType.Series);
        public static readonly TypeDef Bool = new TypeDef(PrimitiveType.Bool, ComplexType.None);
        public static readonly TypeDef BoolSimple = new TypeDef(PrimitiveType.Bool, ComplexType.Simple);
        public static readonly TypeDef BoolSeries = new TypeDef(PrimitiveType.Bool, ComplexType.Series);
        public static readonly TypeDef String = new TypeDef(PrimitiveType.String, ComplexType.None);
        public static readonly TypeDef Color = new TypeDef(PrimitiveType.Color, ComplexType.None);

        /// <summary>The type of one element: an array's item; a series stays a series (its [n] is a series).</summary>
        public TypeDef Indexed => ComplexType == ComplexType.Array ? new TypeDef(PrimitiveType, ComplexType.None) : this;

        public TypeDef Referenced => new TypeDef(PrimitiveType, ComplexType, true, ArrayRank);

        public TypeDef Seriesed => ComplexType == ComplexType.Array ? this : new TypeDef(PrimitiveType, ComplexType.Series, ByRef, 0);

        public TypeDef Simplified => ComplexType == ComplexType.Array ? this : new TypeDef(PrimitiveType, ComplexType.Simple, ByRef, 0);

        public Type TypeNET
        {
            get
            {
                if (ComplexType == ComplexType.Array)
                {
                    var element = PlainType(PrimitiveType);
                    return ArrayRank == 1 ? element.MakeArrayType() : element.MakeArrayType(ArrayRank);
                }
                if (ComplexType == ComplexType.Series || ByRef)
                    return PrimitiveType == PrimitiveType.String ? typeof(StringSeries) : typeof(numeric);
                return PlainType(PrimitiveType);
            }
        }

        private static Type PlainType(PrimitiveType primitive)
        {
            switch (primitive)
            {
                case PrimitiveType.Numeric: return typeof(double);
                case PrimitiveType.Bool: return typeof(bool);
                case PrimitiveType.String: return typeof(string);
                case PrimitiveType.Integer: return typeof(int);
                case PrimitiveType.Color: return typeof(StoredColor);
                default: return typeof(void);
            }
        }

        private static bool IsNumber(PrimitiveType p) => p == PrimitiveType.Numeric || p == PrimitiveType.Integer || p == PrimitiveType.Color;

        /// <summary>Whether a value of this type may stand where target is expected.</summary>
        public bool IsConvertedTo(TypeDef target)
        {
            if (target.PrimitiveType == PrimitiveType.Void) return true;
            if (PrimitiveType == PrimitiveType.Void) return false;
            if ((ComplexType == ComplexType.Array) != (target.ComplexType == ComplexType.Array)) return false;
            if (ComplexType == ComplexType.Array && ArrayRank != target.ArrayRank) return false;
            if (PrimitiveType == target.PrimitiveType) return true;
            if (IsNumber(target.PrimitiveType)) return IsNumber(PrimitiveType) || PrimitiveType == PrimitiveType.Bool;
            return false;
        }

        public TypeDef Combine(TypeDef other)
        {
            PrimitiveType primitive;
            if (PrimitiveType == other.PrimitiveType) primitive = PrimitiveType;
            else if (PrimitiveType == PrimitiveType.String || other.PrimitiveType == PrimitiveType.String) primitive = PrimitiveType.String;
            else if (PrimitiveType == PrimitiveType.Void || other.PrimitiveType == PrimitiveType.Void) primitive = PrimitiveType.Void;
            else primitive = PrimitiveType.Numeric;

            ComplexType complex;
            if (ComplexType == ComplexType.Series || other.ComplexType == ComplexType.Series) complex = ComplexType.Series;
            else if (ComplexType == ComplexType.Simple && other.ComplexType == ComplexType.Simple) complex = ComplexType.Simple;
            else complex = ComplexType.None;
            return new TypeDef(primitive, complex);
        }

        public bool IsEqual(TypeDef other) => Equals(other);

        public override bool Equals(object obj)
            => obj is TypeDef other && other.PrimitiveType == PrimitiveType && other.ComplexType == ComplexType
               && other.ByRef == ByRef && other.ArrayRank == ArrayRank;

        public override int GetHashCode() => ((int)PrimitiveType * 7 + (int)ComplexType) * 31 + ArrayRank * 2 + (ByRef ? 1 : 0);

        public override string ToString()
        {
            var name = PrimitiveType == PrimitiveType.Bool ? "TrueFalse" : PrimitiveType.ToString();
            if (ComplexType != ComplexType.None) name += ComplexType;
            if (ComplexType == ComplexType.Array && ArrayRank > 1) name += "[" + new string(',', ArrayRank - 1) + "]";
            return ByRef ? name + "Ref" : name;
        }

        public static implicit operator TypeDef(Type type)
        {
            if (type == null || type == typeof(void)) return Void;
            if (type.IsByRef) return ((TypeDef)type.GetElementType()).Referenced;
            if (type.IsArray)
            {
                var element = (TypeDef)type.GetElementType();
                return new TypeDef(element.PrimitiveType, ComplexType.Array, false, type.GetArrayRank());
            }
            if (type == typeof(numeric)) return new TypeDef(PrimitiveType.Numeric, ComplexType.None, true, 0);
            if (type == typeof(StringSeries)) return new TypeDef(PrimitiveType.String, ComplexType.Series);
            if (typeof(Series).IsAssignableFrom(type) || ConvertsTo(type, typeof(Series))) return NumericSeries;
            if (type == typeof(double) || type == typeof(float) || type == typeof(decimal)) return NumericSimple;
            if (type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte) || type == typeof(uint) || type.IsEnum)
                return new TypeDef(PrimitiveType.Integer, ComplexType.Simple);
            if (type == typeof(bool)) return BoolSimple;
            if (type == typeof(string)) return new TypeDef(PrimitiveType.String, ComplexType.Simple);
            if (type == typeof(StoredColor) || type == typeof(System.Drawing.Color)) return new TypeDef(PrimitiveType.Color, ComplexType.Simple);
            return Void;
        }

        private static bool ConvertsTo(Type type, Type target)
            => type.GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
                .Any(m => m.Name == "op_Implicit" && m.ReturnType == target);

        public static explicit operator TypeDef(ExternalType type)
        {
            switch (type)
            {
                case ExternalType.Void: return Void;
                case ExternalType.Bool: return BoolSimple;
                case ExternalType.Double:
                case ExternalType.Float: return NumericSimple;
                case ExternalType.LPSTR:
                case ExternalType.LPCSTR: return new TypeDef(PrimitiveType.String, ComplexType.Simple);
                case ExternalType.LPBool: return BoolSimple.Referenced;
                case ExternalType.LPDouble:
                case ExternalType.LPFloat: return NumericSimple.Referenced;
                case ExternalType.LPByte:
                case ExternalType.LPDWord:
                case ExternalType.LPInt:
                case ExternalType.LPLong:
                case ExternalType.LPWord: return new TypeDef(PrimitiveType.Integer, ComplexType.Simple, true, 0);
                case ExternalType.Unknown: return Void;
                default: return new TypeDef(PrimitiveType.Integer, ComplexType.Simple);
            }
        }

        /// <summary>The .NET type of an external (DLL) parameter or result.</summary>
        public static Type ToNET(ExternalType type)
        {
            switch (type)
            {
                case ExternalType.Void: return typeof(void);
                case ExternalType.Byte: return typeof(byte);
                case ExternalType.Char: return typeof(char);
                case ExternalType.Bool: return typeof(bool);
                case ExternalType.Int:
                case ExternalType.Long: return typeof(int);
                case ExternalType.Double: return typeof(double);
                case ExternalType.Float: return typeof(float);
                case ExternalType.DWord:
                case ExternalType.Unsigned: return typeof(uint);
                case ExternalType.LPSTR:
                case ExternalType.LPCSTR: return typeof(string);
                default: return typeof(IntPtr);
            }
        }
    }
}
