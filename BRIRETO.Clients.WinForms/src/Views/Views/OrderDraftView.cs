/*
 * Defines the grid view that lists new order drafts (UINewOrderDraft), one row per draft. The
 * constructor hands the base view twelve columns in display order, built from the static columns
 * and the nested column, comparer and formatter types. The Vol/Factor column shows and sorts on
 * the iceberg show volume or the trailing-stop delta, depending on the draft's type. The two price
 * columns hide the second price when a draft carries only one.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.ExtendedData;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Columns;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Tools.Comparers;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.WinForms.ExtList.Views;
using System;
using System.Collections.Generic;

namespace BRIRETO.Clients.WinForms.Views.Views
{
	public class OrderDraftView : ExtView<UINewOrderDraft>
	{
		/// <summary>
		/// Orders contracts with null first: two nulls compare equal, and a null sorts before any
		/// contract. Two non-null contracts go to ContractComparer.
		/// </summary>
		public class NullableContractComparer : ContractComparer, IComparer<IContract>
		{
			public int Compare(IContract x, IContract y)
			{
				if (x == null && y == null) return 0;
				if (x == null) return -1;
				if (y == null) return 1;
				return base.Compare(x, y);
			}
		}

		public class ContractCol : Column<IContract>
		{
			/// <summary>
			/// The Symbol column reads the draft's contract and sorts it with the shared
			/// null-tolerant comparer.
			/// </summary>
			public ContractCol() : base("Symbol", new ColumnStyle<IContract>(Singleton<NullableContractComparer>.Instance), d => d.Contract) { }
		}

		/// <summary>
		/// As static fields, Contract, Type and Account are all set up before any instance
		/// constructor runs, so Account can be declared after the constructor that uses it.
		/// </summary>
		public static ContractCol Contract = new ContractCol();

		public static TypeCol Type = new TypeCol();

		internal class VolOrFactorComparer : IComparer<UINewOrderDraft>
		{
			/// <summary>
			/// Unlike the contract comparer, this puts null drafts last, because false sorts before
			/// true in (x == null).CompareTo(y == null). After that it orders by type, then puts
			/// drafts with iceberg data before those without.
			/// </summary>
			public int Compare(UINewOrderDraft x, UINewOrderDraft y)
			{
				if (x == null && y == null) return 0;
				int res = (x == null).CompareTo(y == null);
				if (res != 0) return res;
				res = x.Type.CompareTo(y.Type);
				if (res != 0) return res;
				IcebergData xId = x.IcebergData;
				IcebergData yId = y.IcebergData;
				res = (xId == null).CompareTo(yId == null);
				if (res != 0) return res;
				// For two drafts of the same type that both carry iceberg data, show volumes 5 and
				// 10 compare as negative, so 5 comes first.
				if (xId != null && yId != null) return xId.ShowVolume.CompareTo(yId.ShowVolume);
				TrailingStopData xTd = x.TrailingStopData;
				TrailingStopData yTd = y.TrailingStopData;
				res = (xTd == null).CompareTo(yTd == null);
				if (res != 0) return res;
				if (xTd != null && yTd != null) return xTd.Delta.CompareTo(yTd.Delta);
				// When neither draft has iceberg or trailing-stop data, hash codes decide the
				// order.
				return x.GetHashCode().CompareTo(y.GetHashCode());
			}
		}

		public class VolOrFactorFormatter : Formatter<UINewOrderDraft>
		{
			public override string Format(UINewOrderDraft item)
			{
				if (item == null) return string.Empty;
				// With the "##" format, a show volume of 0 prints as an empty string.
				if (item.Type == OrderType.Iceberg && item.IcebergData != null) return item.IcebergData.ShowVolume.ToString("##");
				if ((item.Type == OrderType.TrailingStopSell || item.Type == OrderType.TrailingStopBuy) && item.TrailingStopData != null)
				{
					double delta = item.TrailingStopData.Delta;
					// The tick size is added to the delta before formatting. For example, delta
					// 0.5 and tick 0.25 pass 0.75 to the contract's PriceToString.
					if (item.Contract != null) return item.Contract.PriceToString(delta + item.Contract.TickSize);
					return delta.ToString("##");
				}
				return string.Empty;
			}
		}

		public class TypeCol : Column<OrderType>
		{
			public TypeCol() : base("Type", ot => ot.Type) { }

			/// <summary>
			/// The cell shows the localized name of the type rather than the enum value.
			/// </summary>
			public override string GetString(UINewOrderDraft item)
			{
				return BRIRETO.WinForms.Classes.Resources.Localize(item.Type.ToName());
			}
		}

		/// <summary>
		/// Formats the Release and Cancel cells, which read the draft's Start and End times.
		/// </summary>
		private static string FormatExecutionTime(DateTime? value)
		{
			return ExecutionTimeFuncs.UtcToText(value);
		}

		public class PriceColumn : Column<double?>
		{
			public PriceColumn(string title, ReadCallback readCallback) : base(title, DefaultStyle, readCallback) { }

			public override string GetString(UINewOrderDraft item)
			{
				if (item.GetPriceCount() > 0)
				{
					// A column whose title contains "2" stays blank when the draft has exactly one
					// price, so Price2 shows only for drafts with two or more prices.
					if (!(Title.Contains("2") && item.GetPriceCount() == 1))
					{
						if (item.Contract == null)
						{
							// With no contract there is no price format, so the raw value is used;
							// a null double? gives an empty string here.
							return Get(item).ToString();
						}

						return item.Contract.PriceToString(Get(item));
					}
				}

				return "";
			}
		}


		/// <summary>
		/// The first column is the draft itself, coloured by DraftColorer.
		/// </summary>
		public OrderDraftView()
			: base(
				new ThisColumn<UINewOrderDraft>(new ColumnStyle<UINewOrderDraft>(Singleton<DraftColorer>.Instance)),
				Account,
				new ColumnBuilder<UINewOrderDraft, OrderSide>("Side").Read(d => d.Side).Build(),
				new ColumnBuilder<UINewOrderDraft, int>("Qty").Read(d => d.Quantity).Build(),
				Contract,
				Type,
				new ThisColumn<UINewOrderDraft>("Vol/Factor", new ColumnStyle<UINewOrderDraft>(new VolOrFactorFormatter(), new VolOrFactorComparer())),
				new ColumnBuilder<UINewOrderDraft, OrderFlags>("Flags").Read(d => d.Flags).Build(),
				new PriceColumn("Price", d => d.Price),
				new PriceColumn("Price2", d => d.Price2),
				new ColumnBuilder<UINewOrderDraft, DateTime?>("Release").Read(d => d.Start).Format(FormatExecutionTime).Build(),
				new ColumnBuilder<UINewOrderDraft, DateTime?>("Cancel").Read(d => d.End).Format(FormatExecutionTime).Build()
			)
		{
		}

		/// <summary>
		/// Shows the allocation block's name when there is one. Otherwise it shows the account's
		/// display name, or an empty string when the draft has neither.
		/// </summary>
		public static Column<string> Account = new Column<string>(
			"Account",
			draft => draft.AllocationBlock
				.Map(ab => ab.Name)
				.OrElse(
					() =>
					{
						return draft.Account.Map(
							account => new AccountOrBlock(account).DisplayName
						);
					}
				)
				.IfNone(string.Empty)
		);
	}
}
