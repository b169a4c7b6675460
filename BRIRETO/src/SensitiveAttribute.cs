/*
 * Marks a field; usable only on fields, once per field.
 */
using System;

namespace BRIRETO
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class SensitiveAttribute : Attribute
    {
    }
}
