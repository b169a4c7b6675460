/*
 * Represents a hypothetical held position used in margin calculation, along with its editing grid.
 * HypoPosition sorts by symbol and turns into the API position type by looking up its contract by
 * symbol in the global client's contract collection at call time. The grid shows an enabled
 * checkbox, the read-only contract symbol and an editable net quantity.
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
    public class HypoPosition : HypoBase
    {
        #region Constructors and destructor

        public HypoPosition() { }

        public HypoPosition(Api.Contracts.IContract contract)
            : base(contract)
        { }

        public HypoPosition(string symbol)
            : base(symbol)
        { }

        #endregion

        public int CompareTo(HypoPosition other)
        {
            // The comparison ignores case, so "es" and "ES" sort as equal.
            return String.Compare(Symbol, other.Symbol, true);
        }

        internal Api.Margin.Calculation.HypoPosition ToAPI()
        {
            // The contract is resolved from Symbol on every call, so the symbol must be known to
            // the client's contract collection by then. Qty is passed as both of the last two
            // arguments.
            return 
				new Api.Margin.Calculation.HypoPosition(Global.Client.Contracts.Get(Symbol).ID, Qty, Qty);
        }
		public HypoPosition Clone()
		{
			// This is a shallow copy of all fields.
			return MemberwiseClone() as HypoPosition;
		}
	}

	public class HypoPositionExtList : ExtList<HypoPosition> { }

    public class HypoPositionExtView : ExtView<HypoPosition>
    {
        public HypoPositionExtView()
        {
			AddColumns(
				new CheckBoxColumn<HypoPosition, bool>("Enabled",
							ho => ho.Enabled,
							x => x.Enabled? CheckBoxCellState.Checked: CheckBoxCellState.Unchecked,
							x => x.Enabled = !x.Enabled),
				new Column<string>("Contract", x => x.Symbol ),
				new EditableColumn<HypoPosition, int>(
						new Column<int>("Net", x => x.Qty ),
						Singleton<IntEditorStyle>.Instance,
						(x, value) =>
						{
							x.Qty = value;
						})
			);
        }
    }

    public class HypoPositionExtListView : ExtEditableListView<HypoPosition, HypoPositionExtList, HypoPositionExtView>
    {
        #region Constructors and destructor

        /// <summary>
        /// Конструктор формы
        /// </summary>
        public HypoPositionExtListView()
        {
            
        }

        #endregion
    }
}
