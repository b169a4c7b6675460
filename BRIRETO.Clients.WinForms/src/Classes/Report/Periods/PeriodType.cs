/*
 * How report figures are grouped over time; None is 0 and so is the default.
 */
namespace BRIRETO.Clients.WinForms.Classes.Report.Periods
{
	public enum PeriodType
	{
		None = 0,
		Daily = 1,
		Monthly = 2,
		Yearly = 3
	}
}
