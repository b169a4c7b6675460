/*
 * Shows positions to be rolled to new contracts in an editable list, where each row pairs a
 * position with an optional replacement contract. The view lists position details, the current
 * contract's expiration date and the chosen new contract, and grays out rows that would not change
 * contract.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtListView;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Colors;
using System.Drawing;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    internal class AutoRollSignalsExtListView : EditableListView<AutoRollPosition, AutoRollPositionList,
        AutoRollPositionView>
    {
    }

    internal class AutoRollPosition
    {
        public IPositionWrapper Position { get; }

        public AutoRollPosition(IPositionWrapper pos)
        {
            Position = pos;
        }

        /// <summary>
        /// Stays null until a contract is assigned, and a null value makes the row gray.
        /// </summary>
        public IContract NewContract { get; set; }
    }

    internal class AutoRollPositionList : BaseExtList<AutoRollPosition>
    {
    }

    internal class AutoRollPositionView : BRIRETO.WinForms.ExtList.Views.ExtView<AutoRollPosition>
    {
        class PositionRollColorer : Colorer<AutoRollPosition>
        {
            public override Color Get(AutoRollPosition item)
            {
                // Contracts are compared by their ToString text, so two distinct objects with
                // equal text count as no roll and are grayed.
                if (item.NewContract != null &&
                    item.Position.Contract.ToString() != item.NewContract.ToString())
                    return SystemColors.WindowText;
                else
                    return SystemColors.GrayText;
            }
        }

        public AutoRollPositionView() : base((ThisColumn<AutoRollPosition>)Singleton<PositionRollColorer>.Instance)
        {
            AddView(new Column<IPositionWrapper>("Position", 
                    (AutoRollPosition p) => p.Position), 
                new AvgPositionView());

            InsertColumns(2,
                new Column<string>("Expiration", 
                    (AutoRollPosition p) => p.Position.Contract.ExpirationDate.ToShortDateString()));

            // Index 3 follows the Expiration column just inserted at 2, so the insertion order
            // keeps New Contract to its right.
            InsertColumns(3, new Column<IContract>("New Contract",
                (AutoRollPosition p) => p.NewContract));
        }
    }
}
