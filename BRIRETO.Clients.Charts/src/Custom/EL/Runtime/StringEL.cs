/*
 * Runtime string functions for EL scripts, each marked with ELSynonym. Positions are 1-based, and
 * some out-of-range arguments return an empty string instead of throwing.
 */
namespace BRIRETO.Clients.Charts.Custom.EL.Runtime
{
    using System;
    using BRIRETO.Clients.Charts.TimeSeries;

    public static class StringEL
    {
        [ELSynonym]
        public static int InStr(string S1, string S2)
        { return S1.IndexOf(S2) + 1; }

        [ELSynonym]
        public static string LeftStr(StringSeries S, Series Len)
        {
            // Compares against the length of the series' current Value and returns empty when Len
            // is longer.
            if ((bool)(Len > (double)S.Value.Length))
                return string.Empty;
            return S.Value.Substring(0, (int)Len);
        }

        [ELSynonym]
        public static string RightStr(string S, int Len)
        {
            if (Len > S.Length)
                return string.Empty;
            // RightStr("hello", 2) takes Substring(3), giving "lo".
            return S.Substring(S.Length - Len);
        }

        [ELSynonym]
        public static string LowerStr(string S)
        {
            return S.ToLower();
        }

        [ELSynonym]
        public static string MidStr(string S, int Pos, int Len)
        {
            if (Pos < 1 || Pos > S.Length)
                return string.Empty;
            // The length is clipped to the text that remains: MidStr("hello", 2, 10) becomes
            // Substring(1, 4), giving "ello".
            return S.Substring(Pos - 1, Math.Min(Len, S.Length - Pos + 1));
        }

        [ELSynonym]
        public static string NumToStr(double value, int Dec)
        {
            // The format string is "f" followed by Dec, so 3.14159 with Dec 2 gives "3.14", using
            // the current culture's decimal separator.
            return value.ToString("f" + Dec.ToString());
        }

        [ELSynonym]
        public static string Spaces(int Count)
        {
            var r = new System.Text.StringBuilder(Count);
            for (int i = 0; i < Count; i++)
                r = r.Append(' ');
            return r.ToString();
        }

        [ELSynonym]
        public static int StrLen(string S)
        {
            return S.Length;
        }

        [ELSynonym]
        public static double StrToNum(string S)
        {
            double r = 0;
            // When parsing fails, TryParse sets r to 0, so text that cannot be parsed returns 0.
            double.TryParse(S, out r);
            return r;
        }

        [ELSynonym]
        public static string UpperStr(string s)
        {
            return s.ToUpper();
        }


        internal static void Test()
        {
        }

    }
}
