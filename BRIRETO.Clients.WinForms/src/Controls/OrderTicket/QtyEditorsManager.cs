/*
 * Pairs the given quantity editor with a hidden kilo editor of the same size and location, and
 * sends Quantity reads and writes to whichever one is visible. When any of the given contract
 * lookups changes its enabled state, the combo editor is shown again and the kilo editor hidden.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Values;
using BRIRETO.Common;

namespace BRIRETO.Clients.WinForms.Controls.OrderTicket
{
	public class QtyEditorsManager
	{
		private readonly List<ContractLookup> _contracts;

		public QtyEditorsManager(QuantityEditor comboEditor, params ContractLookup[] contracts)
		{
			ComboEditor = comboEditor;
			KiloEditor = new KiloNumberEditor
			{
				Visible = false,
				Minimum = 100000L,
				Increment = 100000L,
				Size = comboEditor.Size,
				Location = comboEditor.Location
			};

			_contracts = new List<ContractLookup>(contracts);
			_contracts.ForEach(contract => contract.EnabledChanged += contract_EnabledChanged);
		}

		public KiloNumberEditor KiloEditor { get; }

		public QuantityEditor ComboEditor { get; }

		public void ResetEditors()
		{
			ComboEditor.Value = 1;
			// The kilo editor goes back to its minimum of 100000, not 1, since it steps in 100000
			// units.
			KiloEditor.Value = KiloEditor.Minimum;
		}

		public int Quantity
		{
			get => ComboEditor.Visible ? ComboEditor.Value : (int) KiloEditor.Value;

			set
			{
				if (ComboEditor.Visible)
					ComboEditor.Value = value;
				else
					KiloEditor.Value = value;
			}
		}

		void contract_EnabledChanged(object sender, EventArgs e)
		{
			ComboEditor.Visible = true;
			KiloEditor.Visible = false;
		}
	}
}
