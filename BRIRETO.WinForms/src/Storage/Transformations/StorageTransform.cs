/*
 * Pairs a version cutoff with the string-to-string rewrite applied to settings whose stored
 * version is earlier than that cutoff.
 */
using System;

namespace BRIRETO.WinForms.Storage.Transformations
{
    class StorageTransform
    {
        public StorageTransform(DateTime version, Func<string, string> transform)
        {
            Version = version;
            Transform = transform;
        }

        public DateTime Version { get; }

        public Func<string, string> Transform { get; }
    }
}
