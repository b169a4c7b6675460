/*
 * Turns a compact numeric version string into dotted four-part form.
 */
using System;

namespace BRIRETO.Clients.WinForms.Dialogs.Update
{
    public interface IConvertVersion
    {
        string Convert(string version);
    }

    public class ConvertVersion : IConvertVersion
    {
        public string Convert(string version)
        {
            if (string.IsNullOrEmpty(version) || version.Contains(".") || version.Length < 7)
            {
                return version;
            }

            var padded = version.PadLeft(8, '0');
            return $"{ExtractVersionPart(padded, 0)}.{ExtractVersionPart(padded, 2)}.{ExtractVersionPart(padded, 4)}.{ExtractVersionPart(padded, 6)}";
        }

        static string ExtractVersionPart(string s, int p)
        {
            // Strips leading zeros from the two-digit slice; PadLeft then restores a single "0"
            // for an all-zero slice.
            return s.Substring(p, 2).TrimStart('0').PadLeft(1, '0');
        }
    }
}
