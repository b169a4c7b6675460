using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace BRIRETO.WinForms.Docking
{
    /// <summary> Where a dragged view lands relative to the target </summary>
    public enum DockPlace
    {
        Left,
        Top,
        Right,
        Bottom,
        Tab
    }

    /// <summary> Which sites react while a view is dragged over (the site buttons always offer all) </summary>
    public enum DockCompatibility
    {
        Full,
        TabOnly,
        NoDynamic
    }

    /// <summary> How many views of a panel type may exist and how the View menu offers new ones </summary>
    public enum MultipleMode
    {
        /// <summary> One view; closing keeps it for reopening </summary>
        Single,
        /// <summary> Any number of views, "New..." in the menu </summary>
        Multiple,
        /// <summary> Any number, "New Window" and "New Tab" in the menu </summary>
        MultipleExtendedMenu,
        /// <summary> Views are made by the program, the menu only lists them </summary>
        MultipleNoMenu
    }

    /// <summary> State of the connection shown on the floating windows' status bars </summary>
    public enum ConnectionState
    {
        Disconnected,
        Connecting,
        Connected
    }

    /// <summary> A control that writes itself into a layout and reads itself back </summary>
    public interface IViewState
    {
        void WriteState(XmlWriter state);
        void ReadState(XmlElement state);
    }

    /// <summary> A control that offers dock sites to a dragged view </summary>
    public interface IDockingContainer
    {
        DockSiteList DockSites { get; }
        Rectangle ClientRectangle { get; }
    }

    /// <summary> A control holding several views of which one is shown </summary>
    public interface ITabbedControl
    {
        void AddPage(Control control);
        int PageCount { get; }
        int SelectedIndex { get; set; }
        Control SelectedControl { get; }
        IEnumerable<Control> TabPages { get; }
        Size Size { get; }
        Size MinimumSize { get; }
        void UpdateHeaderText();
    }

    /// <summary> A parent that already shows the caption of its content, so the content hides its own header </summary>
    public interface IStandardCaptionContainer
    {
    }

    /// <summary> A container that can grow or shrink one of its children on request </summary>
    public interface IResizeByRequest
    {
        bool ResizeRequest(Control sender, Size deltaSize);
    }

    public interface IUpdateMinSize
    {
        void UpdateMinSize();
    }

    /// <summary> Owner of shortcut keys: its actions fire while it is active </summary>
    public interface IShortcutsInfo
    {
        string OwnerName { get; }
        bool Active { get; }
        Control ShortcutScopeControl { get; }
    }

    /// <summary> A view that accepts drops on its tab header </summary>
    public interface IManualDropView
    {
        DragDropEffects GetAllowedDropEffects(DragEventArgs drgevent);
        void DoManualDrop(DragEventArgs drgevent);
    }
}
