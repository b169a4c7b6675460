/*
 * Exposes PortfolioMarginChanged, delivered with PortfolioMarginChangedEventArgs through
 * GFApiEventHandler.
 */
using BRIRETO.Api.Margin;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IPortfolioMarginChangedEvent
    {
        event GFApiEventHandler<PortfolioMarginChangedEventArgs> PortfolioMarginChanged;
    }
}
