/*
 * Gives a data-pair row labelled with the localized "Last update" that shows a history series'
 * last update time, using the series' color. The row is empty until the series has a real update
 * time.
 */
using System;
using System.Drawing;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Charts.Utils
{
    class UpdateDateTimeDataPair : NamedDataPair
    {
        private readonly HistoryTimeSeries _timeSeries;

        public UpdateDateTimeDataPair(HistoryTimeSeries timeSeries)
        {
            _timeSeries = timeSeries;
            Color = timeSeries.Color;     
        }
        public override string Name
        {
            get { return Resources.Localize("Last update"); }
        }

        public override string Formatted
        {
            get 
            {
                // DateTime.MinValue means no update has happened yet, so the row shows an empty
                // string.
                if (_timeSeries != null && _timeSeries.LastUpdate != DateTime.MinValue)
                    return _timeSeries.LastUpdate.ToString("HH:mm.ss");
                return string.Empty;
            }
        }

        public override Color Color { get; }
    }
}
