/*
 * Builds per-type reflection helpers for the public instance fields of T: a creator delegate, plus
 * emitted IL getters and setters that pass field values as object. Being generic and static, the
 * class gives each T its own Creator, made once during static initialization. It also gives each T
 * its own Fields and NonSensitiveFields maps keyed by field name, each built on first access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace BRIRETO
{
    public static class FieldCache<T>
    {
        /// <summary>
        /// Rebuilt on every read: reflection runs again and each field gets a new Field&lt;T&gt;,
        /// so the two lazy maps hold separate Field&lt;T&gt; objects.
        /// </summary>
        private static List<KeyValuePair<string, Field<T>>> AllFields {
            get {
                return  typeof (T)
                    .GetFields(BindingFlags.Instance | BindingFlags.Public)
                    .Select(f => new KeyValuePair<string, Field<T>>(f.Name, new Field<T>(f))).ToList();
            }
        }

        public static CreatorDelegate<T> MakeCreator()
        {
            var t = typeof(T);
            var con = t.GetConstructor(Type.EmptyTypes);
            if (con == null)
            {
                // GetConstructor here only finds a public parameterless constructor; without one,
                // creation falls back to Activator, which gives a value type T its default value.
                return Activator.CreateInstance<T>;
            }
            // The dynamic method is attached to T and skips visibility checks, so it can call a
            // non-public type's constructor.
            var method = new DynamicMethod("DynamicCreate" + t.Name, t, null, t, true);
            var gen = method.GetILGenerator();
            gen.Emit(OpCodes.Newobj, con);
            gen.Emit(OpCodes.Ret);
            var func = method.CreateDelegate(typeof (CreatorDelegate<T>));
            return (CreatorDelegate<T>) func;
        }

        public static SetterDelegate<T> MakeSetter(FieldInfo fi)
        {
            var t = typeof(T);
            var method = new DynamicMethod("DynamicSet" + fi.Name, null,
                        new[] { t, typeof(object)}, t, true);
            var gen = method.GetILGenerator();
            gen.Emit(OpCodes.Ldarg_0);
            gen.Emit(OpCodes.Ldarg_1);
            // The object argument is unboxed for value-type fields and cast for reference fields;
            // a value of the wrong type throws InvalidCastException when the setter runs, and null
            // for a value-type field throws too.
            gen.Emit(fi.FieldType.IsValueType ? OpCodes.Unbox_Any : OpCodes.Castclass, fi.FieldType);
            gen.Emit(OpCodes.Stfld, fi);
            gen.Emit(OpCodes.Ret);
            var func = method.CreateDelegate(typeof(SetterDelegate<T>));
            return (SetterDelegate<T>)func;
        }

        public static GetterDelegate<T> MakeGetter(FieldInfo fi)
        {
            var t = typeof(T);
            var method = new DynamicMethod("DynamicGet" + fi.Name, 
                typeof (object), new[] {t}, t, true);
            var gen = method.GetILGenerator();
            gen.Emit(OpCodes.Ldarg_0);
            gen.Emit(OpCodes.Ldfld, fi);
            // Value-type fields are boxed so every getter can return object.
            if (fi.FieldType.IsValueType)
                gen.Emit(OpCodes.Box, fi.FieldType);
            gen.Emit(OpCodes.Ret);
            var func = method.CreateDelegate(typeof(GetterDelegate<T>));
            return (GetterDelegate<T>)func;
        }

        public static Lazy<FieldList<T>> Fields = new Lazy<FieldList<T>>(() =>
            new FieldList<T>(
            AllFields.ToDictionary(kvp => kvp.Key, kvp => kvp.Value)));

        public static Lazy<FieldList<T>> NonSensitiveFields = new Lazy<FieldList<T>>(() =>
            new FieldList<T>(AllFields.Where(f => !f.Value.IsSensitive).ToDictionary(kvp => kvp.Key, kvp => kvp.Value)));

        /// <summary>
        /// Runs during static initialization, so any failure to emit surfaces as a
        /// TypeInitializationException on first use of the class.
        /// </summary>
        public static CreatorDelegate<T> Creator = MakeCreator();
    }
}
