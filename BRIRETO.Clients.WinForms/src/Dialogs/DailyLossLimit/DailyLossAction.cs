#region Usings


#endregion

#region Types

// ReSharper disable DoNotCallOverridableMethodsInConstructor
// ReSharper disable MemberCanBeProtected.Global
// ReSharper disable MemberCanBePrivate.Global
// ReSharper disable UnusedVariable
// ReSharper disable UnusedParameter.Local

namespace BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit
{
	#region DailyLossAction

	public enum DailyLossAction
	{
		AlertOnly,
		LiquidationOnly,
		Exit
	}

	#endregion
}

#endregion
