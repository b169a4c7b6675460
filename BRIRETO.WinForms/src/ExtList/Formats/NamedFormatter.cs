/*
 * Formats through a lookup table and falls back to ToString for values not in it. When enabled,
 * the chosen text is also passed through type-scoped localization. Parse reverses the table.
 */
using System;
using System.Collections.Generic;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.WinForms.ExtList.Formats {
    [Localized]
    public class NamedFormatter<T> : Formatter<T> {
        protected IDictionary<T, string> Names { get; set; }

        public NamedFormatter(IDictionary<T, string> names, bool shouldLocalizeNames = false) {
            Names = names;
            _shouldLocalizeNames = shouldLocalizeNames;
        }

        public override string Format(T item) {
            // The fallback text is localized too when localization is on.
            return Localize(_shouldLocalizeNames, Names.ContainsKey(item) ? Names[item] : Format_(item));
        }

        public override T Parse(string item) {
            // This is a linear scan that compares the same possibly localized text Format
            // produces. The first matching key wins if two keys share a name, and an exception is
            // thrown when none match.
            foreach (var p in Names) {
                if (Localize(_shouldLocalizeNames, p.Value) == item) {
                    return p.Key;
                }
            }
            throw new Exception("value " + item + " not found in " + GetType().Name);
        }

        private static string Localize(bool shouldLocalizeNames, string item) {
            return shouldLocalizeNames ? typeof(T).Localize(item) : item;
        }

        private readonly bool _shouldLocalizeNames;
    }
}
