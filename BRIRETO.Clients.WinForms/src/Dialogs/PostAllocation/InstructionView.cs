/*
 * Defines the columns of the instruction list and their editing rules. The owner supplies the
 * current fill, the current fills and a checked test through three delegates, which the editors
 * and the residual column read on demand. Quantity and price can be edited only for instructions
 * that are not read-only. The optional Residual and Contract columns come and go as ShowResidual
 * and ShowContract rebuild the columns.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders.Fills;
using BRIRETO.Clients.WinForms.Classes.Columns;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Dialogs.PostAllocation
{
	public class InstructionView : ExtView<Instruction>
	{
		public class AccountColumn : Column<Instruction, string>
		{
			public AccountColumn()
				: base("Account", new DelegateField<Instruction, string>(i => i.Account == null ? i.ExternalAccount?.ToString() : i.Account.Spec)) { }

			public override string Get(Instruction item)
			{
				return item.Account == null 
					? item.ExternalAccount?.ToString()
					: item.Account.Spec;
			}
		}

		public class AccountTypeColumn : Column<Instruction, string>
		{
			public AccountTypeColumn()
				: base("Account Type", new DelegateField<Instruction, string>(i => i.Account?.Type.ToString())) { }

			public override string Get(Instruction item)
			{
				return item.Account?.Type.ToString();
			}
		}

		public InstructionView()
		{
			CreateColumns();
		}

		private bool showContract;
		private bool showResidual;

		public bool ShowContract
		{
			get { return showContract; }
			set
			{
				showContract = value;
				CreateColumns();
			}
		}

		public bool ShowResidual
		{
			get { return showResidual; }
			set
			{
				showResidual = value;
				CreateColumns();
			}
		}

		/// <summary>
		/// Until the owner replaces them, the defaults return no fill and treat no instruction as
		/// checked.
		/// </summary>
		public Func<Fill> CurrentFill = () => null;
		public Func<IEnumerable<Fill>> CurrentFills = () => null;
		public Func<Instruction, bool> IsChecked = instr => false;

		private void CreateColumns()
		{
			Columns.Clear();
			AddColumns(
				new AccountColumn(),
				new AccountTypeColumn(),
				
				new EditableColumn<Instruction, int>(
					new ConditionalColumn<Instruction,int>(				
						new Column<int>("Qty", i => i.Qty),
						i => IsChecked(i)),
					new QuantityEditorStyle(),
					(instruction, value) =>
					{
						instruction.Qty = value;
						// A positive quantity takes the current fill's price if no price is set
						// yet, and zero or less clears the price.
						if (value > 0)
						{
							var fill = CurrentFill?.Invoke();
							if (fill != null && instruction.Price == 0)
							{
								instruction.Price = fill.Price;
							}
						}
						else instruction.Price = 0;
					},
					instruction => instruction.Status != InstructionStatus.ReadOnly && IsChecked(instruction)),


				new EditableColumn<Instruction, ContractPrice>(
					new ConditionalColumn<Instruction, ContractPrice>(
						new Column<ContractPrice>("Allocation Price", instr => 
							new ContractPrice {Contract = instr.Contract, Price = instr.Price}),
						i => IsChecked(i)),
						new PriceEditorStyle(() => CurrentFills()),
						(instruction, value) =>
						{
							// Only the price is taken from the selection; its contract is not
							// applied.
							instruction.Price = value.Price;
						},
						instruction => instruction.Status != InstructionStatus.ReadOnly && instruction.Qty > 0
				),
				new ConditionalColumn<Instruction,InstructionStatus>(
					new Column<InstructionStatus>("Status", s => s.Status),
					i => IsChecked(i)) 
				
				);
			
			if (ShowResidual)
			{
				AddColumns(
					new ConditionalColumn<Instruction, double>(
						new ColumnBuilder<Instruction, double>("Residual")
							.Read(x => 
								{
									var fill = CurrentFill();
									// With no current fill or no lots there is no residual, which
									// also keeps GetResidual from dividing by zero.
									if (fill == null || x.Qty <= 0) return 0;
									// The residual is scaled by the currency's current price
									// before it is formatted as money.
									return x.GetResidual(fill.IsBuySide) *
										x.Contract.Currency.CurrentPrice;
								}
							)
							.Format(MoneyFormatter.Format_)
							.Build(),
						i => IsChecked(i))
				);
			}
		

			if (ShowContract)
			{
				// Index 1 places Contract right after Account.
				InsertColumns(1,
					new EditableColumn<Instruction, IContract>(
					new Column<IContract>("Contract", i => i.Contract),
					new ContractEditorStyle(() => CurrentFills()),
					(instruction, value) =>
					{
						// An empty selection leaves the contract unchanged.
						if (value != null)
							instruction.Contract = value;
					})
				);
			}

		}
	}
}
