/*
 * Attaches an integer minimum, maximum and optional default to a field or property as metadata;
 * nothing in this class checks values against them.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace BRIRETO.Clients.WinForms.Classes.Autochartist {
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    [SuppressMessage("ReSharper", "RedundantNameQualifier")]
    public class ValueConstraintsAttribute : Attribute {
        public int MinValue { get; }
        public int MaxValue { get; }

        /// <summary>
        /// Stays null unless the three-argument constructor is used, which lets callers tell "no
        /// default" apart from a default of zero.
        /// </summary>
        private readonly int? _defaultValue = null;
        public int? DefaultValue {
            get { return _defaultValue; }
        }

        public ValueConstraintsAttribute(int minValue, int maxValue, int defaultValue)
            : this(minValue, maxValue) {
            _defaultValue = defaultValue;
        }

        public ValueConstraintsAttribute(int minValue, int maxValue) {
            this.MinValue = minValue;
            this.MaxValue = maxValue;
        }
    }
}
