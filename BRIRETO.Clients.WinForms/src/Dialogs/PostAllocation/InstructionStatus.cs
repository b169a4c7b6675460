using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq.Expressions;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Filtering.Conditions;
using BRIRETO.Filtering.Fields;
using BRIRETO.Filtering.FilterDescriptions;
using BRIRETO.WinForms.ExtList.Colors;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.WinForms.ExtList.Views;

#region Types

// ReSharper disable DoNotCallOverridableMethodsInConstructor
// ReSharper disable MemberCanBeProtected.Global
// ReSharper disable MemberCanBePrivate.Global
// ReSharper disable ArrangeThisQualifier
// ReSharper disable UnusedParameter.Local

namespace BRIRETO.Clients.WinForms.Dialogs.PostAllocation
{ 
	public enum InstructionStatus
	{
		/// <summary>
		/// Это ещё новый, не проведённый инструктаж
		/// </summary>
		New = 0,

		/// <summary>
		/// Это уже инструктаж, успешно проведённый
		/// </summary>
		Posted,

		ReadOnly,
	}
}

#endregion
