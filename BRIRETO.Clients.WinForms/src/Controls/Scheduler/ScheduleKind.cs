/*
 * How often a schedule repeats; Hourly is first and so is the default.
 */
namespace BRIRETO.Clients.WinForms.Controls.Scheduler
{
	public enum ScheduleKind
	{
		Hourly,
		Daily,
		Weekly,
		Monthly,
	}
}
