/*
 * Right-aligned DateTime column that formats through the shared UTCTimeFormatter instance and uses
 * the default colorer and comparer, so rows sort by the raw timestamp.
 */
using System;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes.Tools.Comparers;
using BRIRETO.WinForms.ExtList.Colors;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.Domain.Common;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Classes.Tools.ColumnStyles
{
    public class TimestampStyle : ColumnStyle<DateTime>
    {
        public TimestampStyle()
            : base(Singleton<UTCTimeFormatter>.Instance, HorizontalAlignment.Right, DefaultColorer, DefaultComparer)
        {
        }
    }
}
