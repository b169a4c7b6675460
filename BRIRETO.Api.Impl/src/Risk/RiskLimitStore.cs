/*
 * Keeps the in-memory collection of risk limit records keyed by entity. Set replaces the whole
 * collection from a list of messages. Update applies one message, creating or modifying the record
 * for its key, and drops the record once it holds no limit at all.
 */
using System.Collections.Generic;
using BRIRETO.Api.Internal.Risk;
using BRIRETO.Api.Msgs.Risk;

namespace BRIRETO.Api.Impl.Risk
{
    internal class RiskLimitStore : IRiskLimits
    {
        #region fields

        RiskLimitDataList _riskLimits = new RiskLimitDataList();

        #endregion

        #region Methods

        public IEnumerable<IRiskLimitData> GetAll() => _riskLimits.Values;

        /// <summary>
        /// The record is removed when its current, new and approve limits are all None, and stored
        /// otherwise. It is returned either way, so callers see its final state even after removal.
        /// </summary>
        public IRiskLimitData Update(RiskLimitMsg msg)
        {
            var newKey = RiskLimitDataFuncs.CreateRiskLimitEntity(msg);

            // An existing record for the key is modified with the message; otherwise a new record
            // is created from it.
            var riskLimitData = _riskLimits.Lookup(newKey).Match(
                 limitData => RiskLimitDataFuncs.ModifyRiskLimitData(msg, limitData),
                 () => RiskLimitDataFuncs.CreateRiskLimitData(msg)
            );

            //see if need to delete it or update it
            if (riskLimitData.Limit.OrElse(() => riskLimitData.NewLimit).OrElse(() => riskLimitData.ApproveLimit).IsNone)
            {
                //delete
                _riskLimits.Remove(newKey);
            }
            else
            {
                //update
                _riskLimits.Update(newKey, riskLimitData);
            }

            return riskLimitData;
        }

        public void Set(IReadOnlyList<RiskLimitMsg> details)
        {
            _riskLimits = RiskLimitDataFuncs.CreateRiskLimitDataList(details);
        }

        #endregion  
    }
}
