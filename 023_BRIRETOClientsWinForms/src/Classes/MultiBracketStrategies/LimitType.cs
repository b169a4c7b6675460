namespace BRIRETO.Clients.WinForms.Classes.MultiBracketStrategies
{
	public enum LimitType
	{
		LMT = 1,
		MIT = 4,
	}
}
