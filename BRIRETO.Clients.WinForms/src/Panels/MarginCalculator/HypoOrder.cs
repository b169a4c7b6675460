/*
 * Represents a hypothetical order used in margin calculation, along with the grid that edits a
 * list of them. Each HypoOrder gets a sequence ID when it is constructed, sorts by that ID, and
 * turns into the API order type using its contract's ID, its side and its quantity.
 * HypoOrderExtView defines the grid's columns, and HypoOrderExtListView ties that view to the list
 * type.
 */
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtListView;
using BRIRETO.WinForms.ExtList.Views;
using System;
using System.Xml.Serialization;

namespace BRIRETO.Clients.WinForms.Panels.MarginCalculator
{
    [XmlSerializable]
    public class HypoOrder : HypoBase
    {
        #region Constructors and destructor

        public HypoOrder() { }

        public HypoOrder(Api.Contracts.IContract contract)
            : base(contract)
        { }

        public HypoOrder(string symbol)
            : base(symbol)
        { }

        #endregion

        /// <summary>
        /// Every constructor pre-increments the shared counter, including the parameterless one.
        /// The counter starts at 1, so the first order gets ID 2 and the next gets ID 3.
        /// </summary>
        public int ID = ++_counter;
        private static int _counter = 1;

        [XmlAttribute]
        public OrderSide Side { get; set; }

        /// <summary>
        /// Sorts orders in creation order, because a later construction always has a larger ID.
        /// </summary>
        public int CompareTo(HypoOrder other)
        {
            return ID.CompareTo(other.ID);
        }
        public Api.Margin.Calculation.HypoOrder ToAPI()
        {
            // Reads `_Contract.ID` directly, so an order whose base contract is null throws here.
            return 
				new Api.Margin.Calculation.HypoOrder(_Contract.ID, Side, Qty);
        }
		public HypoOrder Clone()
		{
			// This is a shallow copy, so the clone keeps the same ID and compares equal to the
			// original. The counter does not advance.
			return MemberwiseClone() as HypoOrder;
		}
	}

	public class HypoOrderExtList : ExtList<HypoOrder> { }

    public class HypoOrderExtView : ExtView<HypoOrder>
    {
        public HypoOrderExtView()
        {
			// Clicking the checkbox toggles Enabled. The side editor offers only Buy and Sell.
			AddColumns(
				new CheckBoxColumn<HypoOrder, bool>("Enabled",
							ho => ho.Enabled,
							x => x.Enabled ? CheckBoxCellState.Checked : CheckBoxCellState.Unchecked,
							x => x.Enabled = !x.Enabled),
				new EditableColumn<HypoOrder, OrderSide>(
						new Column<OrderSide>("Side", x => x.Side),
						new EnumEditorStyle<OrderSide>(new[] { OrderSide.Buy, OrderSide.Sell }),
						(x, value) =>
						{
							x.Side = value;
						}),
				new EditableColumn<HypoOrder, int>(
                        new Column<int>("Qty", x => x.Qty),
                        new IntEditorStyle(1, 1000, 1),
                        (x, value) =>
                        {
                            x.Qty = value;
                        }),
				new Column<string>("Contract", x => x.Symbol)
			);
        }
    }

    public class HypoOrderExtListView : ExtEditableListView<HypoOrder, HypoOrderExtList, HypoOrderExtView>
    {
        #region Constructors and destructor

        /// <summary>
        /// Конструктор формы
        /// </summary>
        public HypoOrderExtListView()
        {
            
        }

        #endregion
    }
}
