namespace BRIRETO.Clients.Charts.Controls.Chart.Details
{
    internal enum MouseOperation
    {
        /// <summary>
        /// Mouse is used to query the plot for indicators and draw crosshairs.
        /// </summary>
        Standard,

        /// <summary>
        /// Mouse down defines the start of the selection, and up defines the end.
        /// </summary>
        Selection,

        /// <summary>
        /// Dragging the body of the chart will move it horizontally and vertically
        /// </summary>
        DragChart,

        /// <summary>
        /// Dragging the edges of an area will resize the area.
        /// </summary>
        ResizeArea,

        /// <summary>
        /// Dragging a drawing will move it around
        /// </summary>
        DragDrawing,

        /// <summary>
        /// Drawing that initiates from tick coordinates will move a point until placed.
        /// </summary>
        BeginPlacement
    }
}
