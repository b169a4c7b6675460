/*
 * Stateless factory for risk limit data, entities and values. LanguageExt's Optional turns each
 * null argument into None and any other value into Some before it reaches the constructors.
 */
using System.Collections.Generic;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Exchanges;
using BRIRETO.Api.Impl.Risk;
using BRIRETO.Api.Internal.Risk;
using BRIRETO.Api.Traders.Categories;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Accounts;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Risk;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Internal.Impl
{
    class RiskCreateApi : IRiskCreateApi
    {
        /// <summary>
        /// The fourth factory argument is always None here.
        /// </summary>
        public IRiskLimitData Data(IRiskLimitEntity key, IRiskLimitValue limit, IRiskLimitValue newLimit) =>
            RiskLimitDataFactory.Create(key, Optional(limit), Optional(newLimit), None);

        /// <summary>
        /// providerID and override are passed as raw values. Every other key argument becomes an
        /// option, so a null there becomes None.
        /// </summary>
        public IRiskLimitEntity Entity(LimitType limitType, AccountID accountID, AccountType? accountType, TraderCategoryID traderCategoryID, ContractID contractID, string baseSymbol, string parentBaseSymbol, ExchangeID exchangeID, ContractKind? contractKind, int providerID, bool @override = false) => 
            new RiskLimitEntity(limitType, Optional(accountID), Optional(accountType), 
                Optional(traderCategoryID), Optional(contractID), Optional(baseSymbol), Optional(parentBaseSymbol), Optional(exchangeID), Optional(contractKind), 
                providerID, @override);

        public IRiskLimitValue RealValue(double? value) => new RiskLimitRealValue(value);

        public IRiskLimitValue IntValue(int? value) => new RiskLimitIntValue(value);

        public IRiskLimitValue BoolValue(bool? value) => new RiskLimitBoolValue(value);

        public IRiskLimitValue MarginLevels(IReadOnlyList<IRiskLimitMarginLevel> levels) => new RiskLimitMarginLevels(levels);

        /// <summary>
        /// The constructor takes value before absolute, the reverse of this method's parameters,
        /// and its last flag is fixed to false.
        /// </summary>
        public IRiskLimitMarginLevel MarginLevel(bool absolute, double value, int positionLimit) => new RiskLimitMarginLevel(value, absolute, positionLimit, false);
    }
}
