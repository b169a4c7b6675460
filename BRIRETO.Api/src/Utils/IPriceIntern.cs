/*
 * Editable price holder: a nullable value, settable min and max, Inc and Dec steps, and text
 * parsing that reports success.
 */
namespace BRIRETO.Api.Utils
{
    public interface IPriceIntern
    {
        double? Value { get; set; }
        double MinValue { get; set; }
        double MaxValue { get; set; }
        void Dec();
        void Inc();
        bool FromString(string text);
        string GetPriceFormatString();
    }
}
