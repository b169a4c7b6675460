/*
 * Exposes a reflected .NET property or field as a read-only EL variable. Its EL type comes from
 * simType when given, otherwise from the member's own type. TypeNET and NameNET always follow the
 * member itself. Code references are built from Path plus the member name. The symbol has no
 * declaration of its own, keeps no history and always counts as assigned.
 */
using System;
using System.CodeDom;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;

namespace BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols
{
    internal class SpecialVariable : Variable
    {
        public readonly System.Reflection.MemberInfo MemberInfo;
        public readonly CodeExpression Path;
        public readonly bool RestrictedAsInputs;
        public SpecialVariable(
            string Name, 
            System.Reflection.MemberInfo MemberInfo, 
            Type simType, 
            CodeExpression Path, 
            Scope Scope, 
            CompileTarget target)
            : base(Name, (TypeDef)(simType != null ? simType : GetMemberType(MemberInfo)), Scope, false, target)
        {
            this.MemberInfo = MemberInfo;
            this.Path = Path;
            var property = MemberInfo as System.Reflection.PropertyInfo;
            // Only properties can be restricted, and the attribute check includes inherited
            // attributes.
            this.RestrictedAsInputs = property != null
                                      && property.GetCustomAttributes(typeof (XmlSerializableAttribute), true).Length != 0;
        }


        public System.Reflection.PropertyInfo PropertyInfo
        {
            get
            {
                return MemberInfo as System.Reflection.PropertyInfo;
            }
        }

        public System.Reflection.FieldInfo FieldInfo
        {
            get
            {
                return MemberInfo as System.Reflection.FieldInfo;
            }
        }

        public override bool CanKeepHistory { get { return false; } }

        /// <summary>
        /// MemberInfo must be a PropertyInfo or a FieldInfo; anything else fails the cast to
        /// FieldInfo.
        /// </summary>
        static Type GetMemberType(System.Reflection.MemberInfo MemberInfo)
        {
            var property = MemberInfo as System.Reflection.PropertyInfo;
            return property != null ? property.PropertyType : ((System.Reflection.FieldInfo) MemberInfo).FieldType;
        }

        /// <summary>
        /// Returns no error message and records no lookback depth, so a history read leaves the
        /// symbol unchanged.
        /// </summary>
        internal override string EnforceSeries(CompileContext context, int depth)
        {
            return null;
        }

        /// <summary>
        /// These symbols are not declared in generated code; asking for a declaration throws
        /// NotSupportedException.
        /// </summary>
        internal override CodeTypeMember GetCodeDomDeclaration()
        {
            throw new NotSupportedException();
        }

        public override Type TypeNET
        {
            get
            {
                return GetMemberType(MemberInfo);
            }
        }

        public override string NameNET
        {
            get
            {
                return PropertyInfo != null ? PropertyInfo.Name : FieldInfo.Name;
            }
        }

        internal override CodeExpression GetCodeDomReference(CodeDomGenerator g)
        {
            CodeExpression path = Path;
            var typeReferenceExpression = path as CodeTypeReferenceExpression;
            if (typeReferenceExpression != null) //this is needed because of IntelliSense
            {
                // does not have to be fullname
                g.TryToRemoveNamespace(typeReferenceExpression.Type);
            }


            // A property member yields a property reference and a field member yields a field
            // reference on the same path.
            if (PropertyInfo != null)
                return  new CodePropertyReferenceExpression(path, PropertyInfo.Name);
            else
                return new CodeFieldReferenceExpression(path, FieldInfo.Name);
        }

        public override AssignmentStatus IsAssigned { get { return AssignmentStatus.Unambiguously; } }
        public override bool IsMutable { get { return false; } }
    }
}
