/*
 * Adds contracts one at a time into ChainItem rows. The rows are exposed through Values and shown
 * through ItemColumn, and Clear empties the builder.
 */
using System.Collections.Generic;
using BRIRETO.Api.Contracts;
using BRIRETO.WinForms.ExtList.Columns;

namespace BRIRETO.Clients.WinForms.Controls.OptionsChain
{
	public interface IOptionChainBuilder
	{
		void AddItem(IContract contact);

		void Clear();

		IEnumerable<ChainItem> Values { get; }

		IColumn<ChainItem> ItemColumn { get; }
	}
}
