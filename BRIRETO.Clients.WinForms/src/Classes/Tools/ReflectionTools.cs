/*
 * Returns the names of a type's public instance and static properties, sorted with the default
 * string comparer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Clients.WinForms.Classes.Tools
{
    public static class ReflectionTools
    {
        public static string[] GetProperties(Type type)
        {
            var props = new List<string>();
            foreach (var prop in type.GetProperties())
            {                
                props.Add(prop.Name);
            }
            props.Sort();
            
            return props.ToArray();
        }
    }
}
