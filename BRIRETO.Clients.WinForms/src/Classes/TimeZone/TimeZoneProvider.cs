
/*
 * Holds the selected TimeZone in a settable property.
 */
namespace BRIRETO.Clients.WinForms.Classes.TimeZone
{
    public class TimeZoneProvider: ITimeZoneProvider
    {
        public TimeZone TimeZone { get; set; }
    }
}
