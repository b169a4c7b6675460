/*
 * Keeps one shared registry, reached through Instance, that maps a type's full name to its
 * FieldProvider. Callers register a provider once per element type and later fetch it by that
 * type.
 */
using System.Collections.Generic;

namespace BRIRETO.Filtering.Fields
{
    /// <summary>
    /// Singleton to register FieldProviders by the owner type name
    /// </summary>
    public class FieldFactory
    {
        private readonly SortedList<string, object> _fieldHolderProviders = new SortedList<string, object>();

        public static readonly FieldFactory Instance = new FieldFactory();

        public const string ArithmeticOperationFormat = "{{{0}}}";

        public static string[] ArithmeticOperationText = {
            "+",
            "-",
            "*",
            "/"
        };

        public void RegisterFieldProvider<T>(FieldProvider<T> provider) {
            var fullTitle = typeof(T).FullName;
            // A type without a full name is skipped. A repeat registration for the same type is
            // ignored, so the first provider stays.
            if (fullTitle == null || _fieldHolderProviders.ContainsKey(fullTitle)) {
                return;
            }
            _fieldHolderProviders.Add(fullTitle, provider);
        }

        public virtual FieldProvider<T> GetFieldProvider<T>() {
            var fullTitle = typeof(T).FullName;
            if (fullTitle != null && _fieldHolderProviders.ContainsKey(fullTitle)) {
                // Providers are stored as object, so the 'as' cast gives null rather than throwing
                // on a mismatch.
                return _fieldHolderProviders[fullTitle] as FieldProvider<T>;
            }
            return null;
        }
    }
}
