/*
 * Holds risk limit data keyed by IRiskLimitEntity and delegates every operation to a KeyedList.
 * CreateRiskLimitDataList fills it by calling Lookup and then Update for each message.
 */
namespace BRIRETO.Api.Impl.Risk
{
    using System.Collections.Generic;

    using Internal.Risk;

    using LanguageExt;

    using Utils.Structures;

    internal class RiskLimitDataList
    {
        private readonly KeyedList<IRiskLimitEntity, IRiskLimitData> _keyedList =
            new KeyedList<IRiskLimitEntity, IRiskLimitData>();

        /// <summary>
        /// Exposes the KeyedList itself as the data sequence; the keys are not exposed.
        /// </summary>
        public IEnumerable<IRiskLimitData> Values => _keyedList;

        public Option<IRiskLimitData> Lookup(IRiskLimitEntity riskLimitEntity)
        {
            return _keyedList.Lookup(riskLimitEntity);
        }

        public void Remove(IRiskLimitEntity riskLimitEntity)
        {
            _keyedList.Remove(riskLimitEntity);
        }

        public void Update(IRiskLimitEntity riskLimitEntity, IRiskLimitData riskLimitData)
        {
            _keyedList.Update(riskLimitEntity, riskLimitData);
        }
    }
}
