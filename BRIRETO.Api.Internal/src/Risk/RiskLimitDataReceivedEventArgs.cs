/*
 * Wraps the list delivered by IRiskApi.RiskLimitDataReceived; the constructor stores the reference
 * it is given.
 */
using System.Collections.Generic;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Internal.Risk {

    public class RiskLimitDataReceivedEventArgs : GFApiEventArgs {

        public RiskLimitDataReceivedEventArgs(IReadOnlyList<IRiskLimitData> data) {
            Data = data;
        }

        public IReadOnlyList<IRiskLimitData> Data { get; }

    }

}
