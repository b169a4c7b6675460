/*
 * Declares TriggerHandler, a callback that receives an AutoLiqTestSuite together with one
 * AutoLiqResult entry. In this file, AutoLiqRuleList is an alias for List<DailyLossRule>.
 */
using BRIRETO.Clients.WinForms.Classes.Alerts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit;
using BRIRETO.WinForms.ExtList.Columns;
using System.Collections.Generic;
using System.Windows.Forms;
using AutoLiqRuleList = System.Collections.Generic.List<BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit.DailyLossRule>;

#region Types

// ReSharper disable DoNotCallOverridableMethodsInConstructor
// ReSharper disable MemberCanBeProtected.Global
// ReSharper disable MemberCanBePrivate.Global
// ReSharper disable UnusedParameter.Local

namespace BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit
{
	#region TriggerHandler

	/// <summary>
	/// Each call passes the suite and one result entry, so one rule result is handled per call.
	/// </summary>
	public delegate void TriggerHandler(AutoLiqTestSuite suite, AutoLiqResult resultEntry);

	#endregion
}

#endregion
