/*
 * Builds a field for a named public instance property or field of T using reflection. Reading is
 * compiled into IL once at construction; writing uses a closure over reflection SetValue.
 * Properties are tried before fields, and the member's type must be assignable to TValue or
 * construction throws.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace BRIRETO.Filtering.Fields
{
    public sealed class DynamicField<T, TValue> : DelegateField<T, TValue>
    {
        /// <summary>
        /// Arguments are evaluated left to right, so a missing member is reported by the read
        /// builder's exception.
        /// </summary>
        public DynamicField(string fieldName) :
            base(GetReadCallback(fieldName), GetWriteCallback(fieldName))
        {
        }

        private static WriteCallback GetWriteCallback(string fieldName)
        {
            PropertyInfo propertyInfo = typeof(T).GetProperty(fieldName,
                BindingFlags.Public | BindingFlags.Instance);

            // When a property and a field share the name, the property is used.
            if (propertyInfo != null && typeof(TValue).IsAssignableFrom(propertyInfo.PropertyType))
            {
                return (item, value) =>
                   {
                       propertyInfo.SetValue(item, value, null);
                   };
            }

            FieldInfo fieldInfo = typeof(T).GetField(fieldName,
                BindingFlags.Public | BindingFlags.Instance);

            if (fieldInfo != null && typeof(TValue).IsAssignableFrom(fieldInfo.FieldType))
            {
                return (item, value) =>
                {
                    fieldInfo.SetValue(item, value);
                };
            }

            throw new Exception($"Field {fieldName} of type {typeof(TValue)} not found in {typeof(T)}");
        }

        private static ReadCallback GetReadCallback(string fieldName)
        {
            Type thisType = typeof(DynamicField<T, TValue>);
            DynamicMethod dynRead = new DynamicMethod("ReadCB", MethodAttributes.Static | MethodAttributes.Public,
              CallingConventions.Standard, typeof(TValue), new[] { typeof(T) }, thisType, true);

            ILGenerator ilgen = dynRead.GetILGenerator();
            // Loads the item, the only argument, for the getter call or field load that follows.
            ilgen.Emit(OpCodes.Ldarg_0);
            bool exprFound = false;

            PropertyInfo ps = typeof(T).GetProperty(fieldName,
                BindingFlags.Public | BindingFlags.Instance);

            if (ps != null && typeof(TValue).IsAssignableFrom(ps.PropertyType))
            {
                // Virtual getters are called with callvirt so that overrides in derived types are
                // used.
                ilgen.Emit(ps.GetGetMethod().IsVirtual ? OpCodes.Callvirt : OpCodes.Call, ps.GetGetMethod());
                // Boxes the value when, for example, an int property is read as object, because
                // the method must return a reference.
                if (ps.PropertyType.IsValueType && !typeof(TValue).IsValueType)
                {
                    ilgen.Emit(OpCodes.Box, ps.PropertyType);
                }
                exprFound = true;
            }

            if (!exprFound)
            {
                FieldInfo fls = typeof(T).GetField(fieldName,
                BindingFlags.Public | BindingFlags.Instance);

                if (fls != null && typeof(TValue).IsAssignableFrom(fls.FieldType))
                {
                    ilgen.Emit(OpCodes.Ldfld, fls);
                    if (fls.FieldType.IsValueType && !typeof(TValue).IsValueType)
                    {
                        ilgen.Emit(OpCodes.Box, fls.FieldType);
                    }
                    exprFound = true;
                }
            }

            // Thrown when neither a property nor a field of that name has a type assignable to
            // TValue, e.g. a string property requested as int.
            if (!exprFound)
            {
                throw new Exception($"Field {fieldName}:{typeof(TValue)} not found in {typeof(T)}");
            }

            ilgen.Emit(OpCodes.Ret);
            return dynRead.CreateDelegate(typeof(ReadCallback)) as ReadCallback;
        }
    }
}
