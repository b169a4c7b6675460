/*
 * Report period choices with fixed values from 0 to 8, with Custom last.
 */
namespace BRIRETO.Clients.WinForms.Classes.Report.Periods
{
	public enum PeriodItemType
	{
		LastTradeDate = 0,
		Thisweek = 1,
		Lastweek = 2,
		Thismonth = 3,
		Lastmonth = 4,
		Last3months = 5,
		Thisyear = 6,
		Lastyear = 7,
		Custom = 8
	}
}
