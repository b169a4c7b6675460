/*
 * Maps month numbers 1 to 12 to the single-letter codes in Months and back, e.g. 3 and 'H'.
 */
namespace BRIRETO.Api.Impl.Contracts
{
    internal static class ContractMonthFuncs
    {
        private const string Months = "FGHJKMNQUVXZ";

        public static int ToNumber(char monthChar)
        {
            // A letter not in Months gives IndexOf -1, so the result is 0.
            return Months.IndexOf(monthChar) + 1;
        }

        public static char ToChar(int monthNumber)
        {
            // Numbers outside 1 to 12 throw IndexOutOfRangeException.
            return Months[monthNumber - 1];
        }
    }
}
