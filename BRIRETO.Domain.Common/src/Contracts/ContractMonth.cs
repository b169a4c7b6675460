/*
 * Converts between month numbers 1–12 and the twelve single-letter month codes in Months, and
 * formats a date as a month code followed by the last digit of its year. Lookups return Option, so
 * out-of-range input gives None instead of throwing.
 */
using System;
using BRIRETO.Collections;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;

namespace BRIRETO.Domain.Common.Contracts
{
    public static class ContractMonth
    {
        public const string Months = "FGHJKMNQUVXZ";

        /// <summary>
        /// Example: any date in March 2024 gives 'H' plus 2024 % 10, which is 'H4'.
        /// </summary>
        public static string DateToExpirationMonth(DateTime dt)
        {
            return NumberToCode(dt.Month).ValueUnsafe() + (dt.Year % 10).ToString();
        }

        public static Option<char> NumberToCode(int monthNumber)
        {
            return Months.OptionElementAt(monthNumber - 1);
        }

        /// <summary>
        /// Indexed by the letter minus 'F'; -1 marks letters that are not month codes.
        /// </summary>
        private static readonly int[] AsciiCodeToMonthNumber = {
                                                              /*F G H I  J*/
                                                                1,2,3,-1,4,
                                                              /*K L  M N  O  P*/
                                                                5,-1,6,7,-1,-1,
                                                              /*Q R  S  T  U V*/
                                                                8,-1,-1,-1,9,10,
                                                              /*W  X  Y  Z*/
                                                                -1,11,-1,12
                                                            };

        /// <summary>
        /// The positive check turns table entries of -1 into None, so only the twelve month letters
        /// give a number.
        /// </summary>
        public static Option<int> CodeToNumber(char monthCode)
            => AsciiCodeToMonthNumber.OptionElementAt(monthCode - 'F').Where(m => m > 0);
    }
}
