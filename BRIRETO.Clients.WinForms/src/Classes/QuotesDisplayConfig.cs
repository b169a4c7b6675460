/*
 * How a quote board draws: fonts, row and grid colours, tick highlighting and the layout choice
 * (symbols as rows or columns). Each quote panel keeps its own copy; QuotesDisplaySettingsDialog
 * edits a clone.
 */
using System;
using System.Drawing;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Colors;

namespace BRIRETO.Clients.WinForms.Classes
{
    [XmlSerializable]
    public class QuotesDisplayConfig : ICloneable
    {
        public UIStoredFont DefaultFont = new UIStoredFont(SystemFonts.DefaultFont.FontFamily.Name, SystemFonts.DefaultFont.Size);
        public UIStoredFont HeaderFont = new UIStoredFont(SystemFonts.DefaultFont.FontFamily.Name, SystemFonts.DefaultFont.Size, FontStyle.Bold);
        public UIStoredColor DefaultFontColor = new UIStoredColor(SystemColors.WindowText);
        public UIStoredColor HeaderFontColor = new UIStoredColor(SystemColors.ControlText);

        public UIStoredColor EvenRowColor = new UIStoredColor(Color.White);
        public UIStoredColor OddRowColor = new UIStoredColor(Color.FromArgb(240, 240, 240));
        public UIStoredColor HeaderRowColor = new UIStoredColor(SystemColors.Control);
        public UIStoredColor SelectedRowColor = new UIStoredColor(SystemColors.Highlight);
        public bool UseOddColorForBlank = true;
        public bool RotateEvenRowColor;
        public int RowsToRotateEvenRowColor = 1;

        public UIStoredColor UpTickColor = new UIStoredColor(Color.Green);
        public UIStoredColor DownTickColor = new UIStoredColor(Color.Red);
        public UIStoredColor NewHighColor = new UIStoredColor(Color.Blue);
        public UIStoredColor NewLowColor = new UIStoredColor(Color.Magenta);
        public HighlightMethod HighlightMethod = HighlightMethod.Outlining;

        public bool SymbolsAsColumns;
        public bool ShowHorizontalGrid = true;
        public bool ShowVerticalGrid = true;
        public UIStoredColor HorizontalGridColor = new UIStoredColor(Color.LightGray);
        public UIStoredColor VerticalGridColor = new UIStoredColor(Color.LightGray);

        public object Clone() => MemberwiseClone();
    }
}
