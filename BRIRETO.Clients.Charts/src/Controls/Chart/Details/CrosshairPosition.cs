using System;

namespace BRIRETO.Clients.Charts.Controls.Chart.Details
{
    /// <summary>Where the crosshair of the chart in focus stands, shared with the other charts (global crosshair).</summary>
    public struct CrosshairPosition
    {
        public DateTime Date;

        /// <summary>The Y cursor's value.</summary>
        public double Value;

        /// <summary>Whether the position was set by a click.</summary>
        public bool IsClick;
    }
}
