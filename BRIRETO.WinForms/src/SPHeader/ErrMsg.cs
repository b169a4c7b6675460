/*
 * Supplies fixed English error messages for invalid values, bad indexes and section collection
 * failures. Messages that take a value put it in double quotes, formatted with the invariant
 * culture so the text does not change with the user's locale. The class is abstract and has only
 * static members, so it is used without instances.
 */
using System.Globalization;

namespace BRIRETO.WinForms.SPHeader
{
    abstract class ErrMsg
    {
        // ReSharper disable InconsistentNaming
        public static string NegVal()
        {
            return "Value cannot be negative.";
        }

        public static string NullVal()
        {
            return "Value cannot be null.";
        }

        public static string InvVal(string sValue)
        {
            // A null sValue is formatted as empty quotes.
            return string.Format(CultureInfo.InvariantCulture, "Value of \"{0}\" is invalid.", sValue);
        }

        public static string IndexOutOfRange()
        {
            return "Index is out of range.";
        }

        public static string SectionIsAlreadyAttached(string sText)
        {
            return string.Format(CultureInfo.InvariantCulture, "Section \"{0}\" is already added to the collection.", sText);
        }

        public static string SectionDoesNotExist(string sText)
        {
            return string.Format(CultureInfo.InvariantCulture, "Section \"{0}\" does not exist in the collection", sText);
        }

        public static string FailedToInsertItem()
        {
            return "Failed to insert item.";
        }

        public static string FailedToRemoveItem()
        {
            return "Failed to remove item.";
        }

        public static string FailedToChangeItem()
        {
            return "Failed to change item.";
        }

        // ReSharper restore InconsistentNaming
    }
}
