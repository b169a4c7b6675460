/*
 * Formats numbers such as 202403 as 'H24', a month code plus a two-digit year, or as '' when the
 * month is invalid.
 */
namespace BRIRETO.Domain.Common.Contracts
{
    public static class ContractMonthYear
    {
        public static string ExpirationMonthToStringMYY(int expirationMonth)
        {
            return ContractMonth.NumberToCode(expirationMonth % 100)
               .Map(code => code + (expirationMonth / 100 % 100).ToString()).IfNone("");
        }
    }
}
