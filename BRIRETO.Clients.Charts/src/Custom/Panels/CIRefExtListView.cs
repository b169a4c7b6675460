/*
 * Picks the icon for each CIRef row in the list view from the item's kind and state.
 */
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Custom.Ref;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.Charts.Custom.Panels
{
    public class CIRefExtListView : ExtListView<CIRef, CIRefExtList, CIRefExtView>
    {
        protected override ListViewItem? CreateItem(int index)
        {
            var item = base.CreateItem(index);
            // A null base item or an index outside List is returned unchanged, so only valid rows
            // get an icon.
            if (item == null || index <= -1 || index >= List.Count)
                return item;

            var cir = List[index];
            // Checks run in priority order: package beats errors, errors beat out-of-date, and
            // only an up-to-date, error-free item gets a kind icon. For example, a Rapid item with
            // errors shows image 0, not 1.
            if (cir.Kind == Utils.SourceKind.Package)
                item.ImageIndex = 5;
            else if (cir.AreAnyErrors)
                item.ImageIndex = 0;
            else if (!cir.IsUpToDate)
                item.ImageIndex = 4;
            else
                switch (cir.Kind)
                {
                    // Kinds not listed here keep the base item's ImageIndex.
                    case Utils.SourceKind.Rapid:
                        item.ImageIndex = 1;
                        break;
                    case Utils.SourceKind.NinjaTrader:
                    case Utils.SourceKind.DotNetCode:
                        item.ImageIndex = 2;
                        break;
                    case Utils.SourceKind.ELImportStrategy:
                    case Utils.SourceKind.ELImport:
                        item.ImageIndex = 3;
                        break;
                }

            return item;
        }
    }
}
