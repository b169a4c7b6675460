namespace BRIRETO.Clients.Charts.Alerts
{
    /// <summary>
    /// How many times will a specific alert condition trigger the alert.
    /// </summary>
    public enum AlertLifetime
    {
        /// <summary>
        /// Alert can be triggered only once.
        /// </summary>
        Once,

        /// <summary>
        /// Every time the condition is met, alert is triggered.
        /// </summary>
        Repetitive,

        /// <summary>
        /// Alert reminds you of something.
        /// </summary>
        Reminder,
    }
}
