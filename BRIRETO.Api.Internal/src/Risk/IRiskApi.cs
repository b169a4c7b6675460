using System;
using System.Collections.Generic;

using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Exchanges;
using BRIRETO.Api.Traders.Categories;
using BRIRETO.Api.Utils;

using BRIRETO.Api.Values.Accounts;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Risk;

namespace BRIRETO.Api.Internal.Risk {

    public interface IRiskApi {

        event GFApiEventHandler<RiskLimitDataReceivedEventArgs> RiskLimitDataReceived;

        event GFApiEventHandler<ContractRiskLimitChangedEventArgs> ContractRiskLimitChanged;

        event GFApiEventHandler<AccountRiskLimitChangedEventArgs> AccountRiskLimitChanged;

        event GFApiEventHandler<AccountRiskLimitChangedEventArgs> FrozenRiskLimitChanged;

        IRiskCreateApi Create { get; }

        /// <summary>
        /// Gets Risk Limit Data which includes Risk Limit Key - e.g. Contract or Account, limit and
        /// potentially a new Limit - 
        /// which may have been submitted for approval - with a submitter's name.
        /// This call is either used in Compliance, either during change - to get the current values
        /// Or in Risk Admin - to get the relevant data to present 
        /// For Account Limits it is used in BOTH Compliance and Risk Admin
        /// It gets the Specific Data for a Given Account - which is expected to be shown in Compliance
        /// Only or Specific Values for a given Contract - in the Risk Admin
        /// </summary>
        /// <returns></returns>
        IReadOnlyList<IRiskLimitData> GetLimits();
        
        /// <summary>
        /// This function can submit a bunch of Risk Limits for approval - e.g. after editing, to
        /// Compliance if already Approved or to apply immediately if Risk Admin is submitting directly.
        /// </summary>
        /// <param name="data"></param>
        void Submit(IEnumerable<IRiskLimitData> data, bool approve, string comment);
    }

    public interface IRiskCreateApi {
        /// <summary>
        /// Used in Risk Admin or Compliance, when submitting an updated Risk Limit
        /// to the server - where the files - Limit Key should be MERGED with the Risk Limit Value
        /// </summary>
        /// <returns></returns>
        IRiskLimitData Data(IRiskLimitEntity key, IRiskLimitValue limit, IRiskLimitValue newLimit);
        /// <summary>
        /// For Account Limits it is used in BOTH Compliance and Risk Admin
        /// For gettign the Specific Key - which is an Account in Compliance
        /// Only or an Contract in the Risk Admin
        /// </summary>
        /// <returns></returns>
        IRiskLimitEntity Entity(LimitType limitType, AccountID accountID, AccountType? accountType, TraderCategoryID traderCategoryID, ContractID contractID, string baseSymbol, string parentBaseSymbol, ExchangeID exchangeID, ContractKind? contractKind, int providerID, bool @override = false);
        IRiskLimitValue RealValue(double? value);
        IRiskLimitValue IntValue(int? value);
        IRiskLimitValue BoolValue(bool? value);
        IRiskLimitValue MarginLevels(IReadOnlyList<IRiskLimitMarginLevel> levels);
        IRiskLimitMarginLevel MarginLevel(bool absolute, double value, int positionLimit);
    }

    /// <summary>
    /// The Class that is performing Entity Key and Limit Values - either when Getting or Submitting Limits.
    /// </summary>
    public interface IRiskLimitData {
        IRiskLimitEntity Key { get; }
        LanguageExt.Option<IRiskLimitValue> Limit { get; }
        LanguageExt.Option<IRiskLimitValue> NewLimit { get; }
        LanguageExt.Option<IRiskLimitValue> ApproveLimit { get; }
        string Submitter { get; }
    }

    /// <summary>
    /// The Class that is performing Getting and Setting the Key to Risk Limits.
    /// </summary>
    public interface IRiskLimitEntity : IComparable<IRiskLimitEntity> {
        int ProviderID { get; }
        LimitType Type { get; }
        int? AccountID { get; }
        int? ExchangeID { get; }
        int? ContractID { get; }
        string BaseSymbol { get; }
        string ParentBaseSymbol { get; }
        ContractKind? ContractKind { get; }
        int? TraderCategoryID { get; }
        AccountType? AccountType { get; }
        bool Override { get; }
    }

    public interface IRiskLimitMarginLevel {
        int PositionLimit { get; set; }
        bool Absolute { get; set; }
        double Value { get; set; }
        bool IsDeleted { get; }
    }

    public interface IRiskLimitMarginLevels : IRiskLimitValue, IEnumerable<IRiskLimitMarginLevel> {
        IReadOnlyDictionary<int, IRiskLimitMarginLevel> Levels { get; }
    }

    /// <summary>
    /// The Class that is performing getting or Setting the Risk Limit Value.
    /// </summary>
    public interface IRiskLimitValue : IComparable<IRiskLimitValue> {
        IRiskLimitValue Cleared { get; }
        LanguageExt.Option<string> Submitter { get; }
        bool IsDeleted { get; }
        int CompareTo(IRiskLimitValue other);
        IRiskLimitValue Clone();
        string GetEditString();
        IRiskLimitValue MergeWith(IRiskLimitValue value);
    }
}
