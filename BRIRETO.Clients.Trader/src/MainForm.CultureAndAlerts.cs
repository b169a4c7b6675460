/*
 * Part of the main window: builds the workspace label prefix and hint from localized strings,
 * saves configuration once a culture change is committed, and alerts allocation-block warnings. A
 * helper reads a position's contract kind from its base contract.
 */
using BRIRETO.Api.Positions;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Docking;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Array = System.Array;

namespace BRIRETO.Clients.Trader
{
	public partial class MainForm : Form, IUpdateMinSize
	{
		/// <summary>
		/// This is evaluated once when the type is initialized, so it keeps the text of the culture
		/// that was active at that moment.
		/// </summary>
		static readonly string _CurrentWorkspacePrefix = Resources.Localize("Workspace", System.Array.Empty<object>()) + ": ";

		static readonly string _CurrentWorkspaceHint = Environment.NewLine + Resources.Localize("Double-click to copy the path to the clipboard.", Array.Empty<object>());

		private void OnCultureChangeCommitted(CultureInfo culture)
		{
			this.SaveConfiguration(false);
		}

		private void OnAllocationBlockError(IEnumerable<string> warningMsgs)
		{
			// All warnings go into the single {0} slot, one per line.
			MessageDialog.AlertLocalized(FindForm(), "Allocation blocks warnings:\n{0}", string.Join(Environment.NewLine, warningMsgs));
		}

        internal static ContractKind GetContractKind(IPosition position) => position.Contract.BaseContract.ContractKind;
	}
}
