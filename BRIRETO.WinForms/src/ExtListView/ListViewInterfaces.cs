namespace BRIRETO.WinForms.ExtListView
{
    /// <summary>Which colours a list view takes from its columns' colorers.</summary>
    public enum CustomColor
    {
        None,
        Fore,
        Back,
        BackAndFore
    }

    public interface IListViewExport
    {
        void ExportToCsvFile();
        void ExportToCsvClipboard();
    }

    public interface IColumnAutoWidthSupport
    {
        bool ChangeAutoColumnWidthSupported { get; }
        bool AutoColumnWidth { get; set; }
    }
}

namespace BRIRETO.WinForms.ExtList.Views
{
    /// <summary>A list view whose columns the user picks, orders and sorts; the state is saved with the layout.</summary>
    public interface IColumnSetupSupport
    {
        bool Execute(string title, bool showSaveAll, out bool saveAll);
        ColumnStates ColumnStatesBase { get; }
        void ResetView();
        string SortColumn { get; set; }
        bool SortReverse { get; set; }
    }
}

namespace BRIRETO.WinForms.Docking
{
    /// <summary>A panel whose list view's columns can be set up (and copied to the panel's siblings).</summary>
    public interface IColumnSetupListViewContainer
    {
        ExtList.Views.IColumnSetupSupport ListView { get; }
    }
}
