/*
 * Holds the options P/L calculation mode and triggers a position recalculation when the mode
 * changes while any connection is up.
 */
using BRIRETO.Api.Impl.Connection;
using BRIRETO.Api.Impl.Margins;
using BRIRETO.Api.Options;
using System.Linq;

namespace BRIRETO.Api.Impl.Positions
{
	class OptionsPLModeStore : IOptionsPLModeStore
	{
		private readonly IGetConnectionStateMachine _getConnectionStateMachine;
		private readonly IRecalculatePositions _recalculatePositions;
		private OptionsPLCalculationMode _mode;

		public OptionsPLModeStore(IGetConnectionStateMachine getConnectionStateMachine, IRecalculatePositions recalculatePositions)
		{
			_getConnectionStateMachine = getConnectionStateMachine;
			_recalculatePositions = recalculatePositions;
		}

		public OptionsPLCalculationMode Get()
		{
			return _mode;
		}

		public void Set(OptionsPLCalculationMode mode)
		{
			// Setting the current mode again does nothing, so no recalculation runs.
			if (_mode == mode)
				return;

			_mode = mode;

			// With no connection the new mode is only stored, and Get returns it for later
			// calculations.
			var isConnected = _getConnectionStateMachine.All.Any(sm => sm.IsConnected);
			if (isConnected)
			{
				_recalculatePositions.Recalculate();
			}
		}
	}
}
