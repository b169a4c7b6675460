/*
 * Defines the columns used to show CIRef items: the row itself, its name, its source kind and its
 * last-modified time.
 */
using System;
using BRIRETO.Clients.Charts.Custom.Ref;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.Charts.Custom.Panels
{
    public class CIRefExtView : ExtView<CIRef>
    {
        public CIRefExtView() : base(ThisColumn,
                                     new Column<CIRef, string?>("Name", ci => ci.Name),
                                     new SourceKindColumn(),
                                     new Column<CIRef, DateTime>("Modified", Singleton<DateTimeFormatter>.Instance, ci => ci.LastModified)
        ) {}

        /// <summary>
        /// The Modified column uses this formatter as a shared singleton. DateTime.MinValue and
        /// DateTime.MaxValue show as an empty cell, and any other value uses the default ToString
        /// form.
        /// </summary>
        public class DateTimeFormatter : Formatter<DateTime>
        {
            public override string Format(DateTime value) => (value == DateTime.MinValue || value == DateTime.MaxValue) ? string.Empty : value.ToString();
        }

        /// <summary>
        /// Shows readable labels for four source kinds. DotNetCode, ELImport and ELImportStrategy
        /// go through Resources.Localize, while NinjaTrader returns a fixed, untranslated string.
        /// </summary>
        private class SourceKindColumn : Column<CIRef, SourceKind>
        {
            public SourceKindColumn() : base("Kind", ci => ci.Kind) { }

            public override string GetString(CIRef item)
            {
                switch (item.Kind)
                {
                    case SourceKind.DotNetCode:
                        return Resources.Localize("C# code");

                    case SourceKind.ELImport:
                        return Resources.Localize("Imported Indicator");

                    case SourceKind.ELImportStrategy:
                        return Resources.Localize("Imported Strategy");

                    case SourceKind.NinjaTrader:
                        return "NinjaTrader unit";

                    // Other kinds, such as Rapid or Package, fall back to the base column's string
                    // for the value.
                    default:
                        return base.GetString(item);
                }
            }
        }
    }
}
