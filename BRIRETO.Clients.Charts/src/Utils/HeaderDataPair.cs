/*
 * Provides a section header row in a data readout, showing a fixed caption with no value in the
 * window text color.
 */
using System.Drawing;

namespace BRIRETO.Clients.Charts.Utils
{
    internal class HeaderDataPair : NamedDataPair
    {
        public HeaderDataPair(string header)
        {
            Name = header;
        }

        #region NamedDataPair
        public override string Name { get; }

        public override string Formatted => string.Empty;

        public override Color Color => SystemColors.WindowText;
        #endregion NamedDataPair
    }
}
