/*
 * Maps each value of enum T to its LocalizedEnumConverter text and rebuilds that map when the
 * current culture changes.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.WinForms.ExtList.Formats {
    [Localized]
    public class EnumFormatter<T> : NamedFormatter<T> {
        private CultureInfo _culture;

        /// <summary>
        /// The base gets names built for the culture at construction, and UpdateCulture then
        /// records that culture.
        /// </summary>
        public EnumFormatter() : base(GetNames()) {
            UpdateCulture();
        }

        public override string Format(T item) {
            // This check runs on every call. When the culture differs from the one recorded, the
            // names are rebuilt before the lookup, so a language switch shows on the next call.
            if (!CultureManager.IsCurrentCulture(_culture)) {
                Names = GetNames();
                UpdateCulture();
            }
            return base.Format(item);
        }

        private void UpdateCulture() {
            _culture = CultureInfo.CurrentCulture;
        }

        private static IDictionary<T, string> GetNames() {
            var enumConverter = new LocalizedEnumConverter(typeof(T));
            return GFEnum<T>.GetValues().ToDictionary(e => e, e => enumConverter.ConvertToString(e));
        }
    }
}
