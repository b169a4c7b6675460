/*
 * Reads optional settings from a string dictionary as LanguageExt Options: a flag counts as set
 * only when its key exists with the exact value "1", and an integer comes back only when the key
 * exists and its value parses.
 */
using LanguageExt;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Classes
{
    public static class PropertyExtensions
    {
        public static bool IsDefined(this IReadOnlyDictionary<string, string> dictionary, string propertyName)
        {

            // A missing key and any other value, such as "true" or "0", both give false.
            return dictionary
                .Lookup(propertyName)
                .Where(value => value == "1")
                .IsSome;
        }

        public static Option<int> ParseInt(
            this IReadOnlyDictionary<string, string> dictionary,
            string propertyName)
        {

            return dictionary
                .Lookup(propertyName)
                .Bind(value => value.ParseInt());
        }
    }

}
