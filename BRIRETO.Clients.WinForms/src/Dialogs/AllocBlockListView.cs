/*
 * Lists allocation block templates fetched from the global client, showing each by name and
 * colouring invalid ones red. The list loads only when a global client exists. The colorer asks
 * the client's allocation service to validate each item it colours, so validation runs per row
 * rather than once at load.
 */
using BRIRETO.Api;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Allocation.Validation;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Colors;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtListView;
using System.Drawing;
using AllocationBlockTemplate = BRIRETO.Api.Allocation.AllocationBlockTemplate;
using System.Linq;
using BRIRETO.Clients.WinForms.Classes.Global;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    public class AllocBlockListView : ExtListView<AllocationBlockTemplate, AllocBlockList, AllocBlockView>
    {
        public AllocBlockListView()
        {
        }
    }

    public class AllocBlockList : BaseExtList<AllocationBlockTemplate>
    {
        public AllocBlockList()
        {
            // Skips loading when no global client is set, leaving the list unloaded.
            if (Global.Client != null)
                Load(Global.Client.Allocation.Get());
        }
    }

    public class AllocBlockView : ExtView<AllocationBlockTemplate>
    {
        public AllocBlockView()
            : base(Singleton<AllocBlockColorer>.Instance)
        {
            AddColumns(
                 new Column<string>("Allocation Name", t => t.Name)
             );
        }
    }

    public class AllocBlockColorer : Colorer<AllocationBlockTemplate>
    {
        public override Color Get(AllocationBlockTemplate item)
        {
            // A single result from Validate is enough to colour the row red, whatever that result
            // contains.
            if (Global.Client.Allocation.Validate(item).Any())
                return Color.Red;
            return SystemColors.WindowText;
        }
    }
}
