/*
 * Adapts the base bar to IBar, exposing its volume as a long.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data
{
    public partial class Bar : Charts.Utils.Bar, IBar
    {
        public long Volume
        {
            get { return (long)base.Volume;} 
        }

    }
}
