/*
 * Renders an object's non-default fields as XML-like text for diagnostics. Scalar fields become
 * attributes on an element named after the type, while class-typed and interface-typed fields
 * become nested elements, rendered recursively. Entry points pick the type to reflect over, then
 * DumpFieldsNamed_InvokeGeneric calls DumpFieldsNamed<T> with that type so the per-type FieldCache
 * is used. A thread-static depth counter stops nesting beyond ten levels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BRIRETO
{
    public static class Dump
    {
        /// <summary>
        /// Current nesting depth on this thread; ThreadStatic keeps dumps running on other threads
        /// from sharing the count.
        /// </summary>
        [ThreadStatic] private static int _stackDeep = 0;

        public static string Fields<T>(this T value, bool includeSensitiveFields = false)
        {
            if (value == null) return "";
            // An interface has no instance fields to reflect over, so the runtime type of the
            // value is used instead.
            if (typeof(T).IsInterface)
            {
                var runtimeType = value.GetType();
                return DumpFieldsNamed_InvokeGeneric(value, runtimeType, runtimeType.Name,
                    includeSensitiveFields);
            }

            return DumpFieldsNamed(value, typeof(T).Name, includeSensitiveFields);
        }

        /// <summary>
        /// Uses the runtime type and always passes false, so sensitive fields are never requested
        /// from this entry point or its nested calls.
        /// </summary>
        public static string FieldsConcrete(object value)
        {
            if (value == null) return "";
            return FieldsConcrete(value, value.GetType());
        }

        private static string FieldsConcrete(object value, Type type, string name)
        {
            if (value == null) return name + "=NULL";

            return DumpFieldsNamed_InvokeGeneric(value, type, name, false);
        }

        private static string FieldsConcrete(object value, Type type)
        {
            return FieldsConcrete(value, type, type.Name);
        }

        /// <summary>
        /// Closes DumpFieldsNamed over a Type known only at run time, by reflection, so callers
        /// holding an object and a Type reach the generic cache.
        /// </summary>
        private static string DumpFieldsNamed_InvokeGeneric(object value, Type type, string name,
            bool includeSensitiveFields = false)
        {
            return (string)typeof(Dump).GetMethod(nameof(DumpFieldsNamed),
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .MakeGenericMethod(type).Invoke(null, new object[] { value, name, includeSensitiveFields });
        }

        private static string DumpFieldsNamed<T>(T value, string name, bool includeSensitiveFields = false)
        {
            if (value == null) return name + "=NULL";

            // Value types and strings are leaves: for example a value 7 named Item yields "Item=7
            // " with a trailing space.
            if (typeof(T).IsValueType || typeof(T) == typeof(string))
            {
                return $"{name}={value} ";
            }

            var sb = new StringBuilder();
            var listsb = new StringBuilder();
            sb.Append("<" + name);
            // At depth ten or more no fields are read and the element closes at once as "<Name
            // />".
            if (_stackDeep < 10)
            {
                try
                {
                    _stackDeep++;
                    var fields = includeSensitiveFields
                        ? FieldCache<T>.Fields.Value.Values
                        : FieldCache<T>.NonSensitiveFields.Value.Values;
                    foreach (var field in fields)
                    {
                        var fieldValue = field.GetValue(value);
                        if (field.IsDefault(fieldValue)) continue;
                        string fieldValueS;
                        if (field.FieldType.IsArray)
                        {
                            var array = (Array)fieldValue;
                            // A one-element array shows its element, e.g. an int[] holding 7
                            // prints "System.Int32[Item=7 ]"; any other length prints only the
                            // count, e.g. "System.Int32[3]".
                            var arrayCount = array.Length == 1
                                ? FieldsConcrete(array.GetValue(0), field.FieldType.GetElementType(), "Item")
                                : array.Length.ToString();
                            fieldValueS = $"{field.FieldType.GetElementType()}[{arrayCount}]";
                        }
                        else if (fieldValue is ICollection collection)
                        {
                            // Checked on the runtime value and before the class branch, so a
                            // one-item List field is summarized inline rather than nested.
                            if (collection.Count == 1)
                            {
                                var firstValue = collection.FirstOrNull();
                                if (firstValue == null)
                                    fieldValueS = "[Item=null]";
                                else
                                    fieldValueS = "[" + FieldsConcrete(firstValue, firstValue.GetType(), "Item") +
                                                  "]";
                            }
                            else
                            {
                                fieldValueS = $"[{collection.Count}]";
                            }
                        }
                        else if (field.FieldType.IsClass && field.FieldType != typeof(string))
                        {
                            // Class fields go into the child list instead of attributes, and their
                            // presence switches the element to open/close form.
                            listsb.Append(FieldsConcrete(fieldValue, field.FieldType, field.Name) + "\n");
                            continue;
                        }
                        else if (field.FieldType.IsInterface)
                        {
                            listsb.Append("<" + field.Name + ">\n");
                            listsb.Append(FieldsConcrete(fieldValue, fieldValue.GetType(), fieldValue.GetType().Name) +
                                          "\n");
                            listsb.Append("</" + field.Name + ">\n");
                            continue;
                        }
                        else
                        {
                            fieldValueS = $"{fieldValue}";
                        }

                        if (!String.IsNullOrEmpty(fieldValueS))
                            sb.Append(" " + field.Name + "=" + fieldValueS);
                    }
                }
                finally
                {
                    // Decrementing in finally keeps the depth correct even when reading a field
                    // throws.
                    _stackDeep--;
                }
            }


            // With no children the tag self-closes; otherwise children sit between "<Name>" and
            // "</Name>", one per line.
            if (listsb.Length == 0)
                sb.Append(" />");
            else
                sb.Append($">\n{listsb}</{name}>");

            return sb.ToString();
        }
    }
}
