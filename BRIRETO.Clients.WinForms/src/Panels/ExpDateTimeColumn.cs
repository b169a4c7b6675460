/*
 * Defines a list column headed "Exp." that shows each contract's ExpDateTime, computed by the
 * supplied creator function.
 */
using System;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Controls.OptionsChain;
using BRIRETO.WinForms.ExtList.Columns;

namespace BRIRETO.Clients.WinForms.Panels
{
	internal class ExpDateTimeColumn : Column<IContract, ExpDateTime>
	{
		public ExpDateTimeColumn(Func<IContract, ExpDateTime> creator)
			: base("Exp.", DefaultStyle, c => creator(c))
		{
		}
	}
}
