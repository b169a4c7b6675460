namespace BRIRETO.Api.Subscriptions.Bars
{
    public interface IBarDescriptionFactory
    {
        BarDescription CreateVolume(int volume, bool isIgnoreSessionBoundaries);

        BarDescription CreateTicks(int interval);

        BarDescription CreateSeconds(int interval);
        
        BarDescription CreateMinutes(int interval);

        BarDescription CreateDays(int interval);
        
        BarDescription CreateWeeks(int interval);
        
        BarDescription CreateMonths(int interval);

        BarDescription CreateRange(int interval, bool isIgnoreSessionBoundaries);

        /// <summary>
        /// Creates a momentum bar description to be used by <see cref="Api.Subscriptions.Bars.IBarSubscriptionApi" />
        /// </summary>
        /// <param name="interval"></param>
        /// <param name="isIgnoreSessionBoundaries"></param>
        /// <returns></returns>
        BarDescription CreateMomentum(int interval, bool isIgnoreSessionBoundaries);

        /// <summary>
        /// Creates a line break bar description to be used by <see cref="Api.Subscriptions.Bars.IBarSubscriptionApi" />
        /// </summary>
        /// <param name="linesToBreak"></param>
        /// <param name="subDescription"></param>
        /// <returns></returns>
        BarDescription CreateNLineBreak(int linesToBreak, BarDescription subDescription);
    }
}
