/*
 * Stores whether hypothetical P&L is used, starting false, and triggers a position recalculation
 * when it is switched on.
 */
namespace BRIRETO.Api.Impl.Margins
{
    class UseHypoPLStore : IUseHypoPL
    {
        readonly IRecalculatePositions _recalculatePositions;
        bool _useHypoPnL;

        public UseHypoPLStore(IRecalculatePositions recalculatePositions)
        {
            _recalculatePositions = recalculatePositions;
        }
        
        public bool Get()
        {
            return _useHypoPnL;
        }

        public void Set(bool useHypoPL)
        {
            // Only a change is acted on. Turning the switch off just stores false.
            if (_useHypoPnL != useHypoPL)
            {
                _useHypoPnL = useHypoPL;

                if (_useHypoPnL)
                {
                    _recalculatePositions.Recalculate();
                }
            }
        }
    }
}
