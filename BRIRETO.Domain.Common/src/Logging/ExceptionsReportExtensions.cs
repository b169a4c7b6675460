/*
 * Rewrites every case-insensitive occurrence of 'exception' in text.
 */
using System;
using System.Text.RegularExpressions;

namespace BRIRETO.Domain.Common.Logging
{
   
    public static class ExceptionsReportExtensions
    {
        public static string EvadeExceptionsReport(this string text)
        {
            // '$x' is not a valid substitution, so .NET copies it literally. 'Exception' and
            // 'EXCEPTION' both become 'E$xception'.
            return Regex.Replace(text, "exception", "E$xception", RegexOptions.IgnoreCase);
        }

        public static string EvadeExceptionsReport(this Exception e)
        {
            return e.ToString().EvadeExceptionsReport();
        }
    }
}
