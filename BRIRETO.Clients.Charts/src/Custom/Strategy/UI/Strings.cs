/*
 * The column headers of the strategy order lists.
 */
namespace BRIRETO.Clients.Charts.Custom.Strategy.UI
{
    internal static class Strings
    {
        public const string OrderNumberColHeader = "Order #";
        public const string DescriptionColHeader = "Description";
        public const string StateColHeader = "State";
        public const string GeneratedTimeColHeader = "Generated";
        public const string SentTimeColHeader = "Sent";
        public const string CompleteTimeColHeader = "Completed";
        public const string OrderNameColHeader = "Order Name";
        public const string Entry = "Entry";
        public const string Strategy = "Strategy";
    }
}
