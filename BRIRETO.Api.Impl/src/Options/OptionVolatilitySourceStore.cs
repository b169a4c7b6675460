/*
 * Holds the selected option volatility source in memory, starting at Server until Set
 * replaces it.
 */
namespace BRIRETO.Api.Impl.Options
{
    public class OptionVolatilitySourceStore : IOptionVolatilitySourceStore
    {
        private BRIRETO.Api.Options.OptionVolatilitySource _source;
        private int _clientDelay;

        public OptionVolatilitySourceStore()
        {
            _source = BRIRETO.Api.Options.OptionVolatilitySource.Server;
            _clientDelay = 500;
        }

        public BRIRETO.Api.Options.OptionVolatilitySource Get()
        {
            return _source;
        }

        public void Set(BRIRETO.Api.Options.OptionVolatilitySource source)
        {
            _source = source;
        }
    }
}
