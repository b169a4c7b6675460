namespace BRIRETO.WinForms.ExtList.Colors
{
    /// <summary>A row's or cell's font style in a list view; None keeps the view's own font.</summary>
    [System.Flags]
    public enum FontStyle
    {
        None = 0,
        Default = 0,
        Regular = 1,
        Bold = 2,
        Italic = 4,
        Underline = 8,
        Strikeout = 16
    }
}
