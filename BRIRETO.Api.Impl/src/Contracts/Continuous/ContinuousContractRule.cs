/*
 * Converts continuous-contract splicing rules between wire messages and an internal model, and
 * exposes that model through the public rule interface. The factories read a
 * ContinuousContractRuleMsg, build either a spot-month or a schedule rule, and mark it as
 * user-defined or built-in. ContinuousContractRuleFuncs turns a rule back into a message for a
 * given base contract. The internal ContinuousContractRule holds one of the two rule kinds as an
 * Option, and ApiContinuousContractRule unwraps those options for API callers.
 */
using System;
using System.Linq;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Contracts.Continuous;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Msgs.Contracts.Continuous;
using BRIRETO.Api.Values.Contracts.Continuous;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Contracts.Continuous;

/// <summary>
/// Read-only view over an internal rule, where every property simply reads through to the backing
/// object.
/// </summary>
internal class ApiContinuousContractRule : IContinuousContractRule
{
   private readonly ContinuousContractRule _backing;

   /// <summary>
   /// ValueUnsafe yields null for the rule kind that is not set, so for a schedule rule
   /// SpotMonthRule is null and vice versa; check RuleType before reading either.
   /// </summary>
   public SpotMonthSplicingRule SpotMonthRule => _backing.SpotMonthRule.ValueUnsafe();
   public ScheduleSplicingRule ScheduleRule => _backing.ScheduleRule.ValueUnsafe();

   public SplicingRuleType RuleType => _backing.RuleType;
   public SplicingRulePriceAdjustment Adjustment => _backing.Adjustment;
   public bool IsUserDefined => _backing.IsUserDefined;

   public ApiContinuousContractRule(ContinuousContractRule backing)
   {
      _backing = backing ?? throw new ArgumentNullException(nameof(backing));
   }
}

/// <summary>
/// Each instance comes from one of the two internal constructors, so exactly one of SpotMonthRule
/// and ScheduleRule is Some and the other keeps its None default.
/// </summary>
internal class ContinuousContractRule
{
   public Option<SpotMonthSplicingRule> SpotMonthRule { get; } = None;
   public Option<ScheduleSplicingRule> ScheduleRule { get; } = None;

   public SplicingRulePriceAdjustment Adjustment { get; }
   public bool IsUserDefined { get; }

   /// <summary>
   /// Derived on each read rather than stored: a Some spot-month rule means SpotMonth, and anything
   /// else is reported as Schedule.
   /// </summary>
   public SplicingRuleType RuleType => SpotMonthRule.IsSome
      ? SplicingRuleType.SpotMonth
      : SplicingRuleType.Schedule;

   internal ContinuousContractRule(
      SpotMonthSplicingRule spotMonthSplicingRule,
      SplicingRulePriceAdjustment adjustment,
      bool isUserDefined) : this(adjustment, isUserDefined)
   {
      // The chained private constructor runs first and sets Adjustment and IsUserDefined; only
      // then is the rule stored, and a null rule throws.
      SpotMonthRule = spotMonthSplicingRule ?? throw new ArgumentNullException(nameof(spotMonthSplicingRule));
   }

   internal ContinuousContractRule(
      ScheduleSplicingRule scheduleSplicingRule,
      SplicingRulePriceAdjustment adjustment,
      bool isUserDefined) : this(adjustment, isUserDefined)
   {
      ScheduleRule = scheduleSplicingRule ?? throw new ArgumentNullException(nameof(scheduleSplicingRule));
   }

   private ContinuousContractRule(SplicingRulePriceAdjustment adjustment, bool isUserDefined)
   {
      Adjustment = adjustment;
      IsUserDefined = isUserDefined;
   }
}

internal static class ContinuousContractRuleFactories
{
   public static Option<ContinuousContractRule> CreateUserDefined(ContinuousContractRuleMsg dataRuleMsg)
   {
      return Create(dataRuleMsg, true);
   }

   public static Option<ContinuousContractRule> CreateBuiltIn(ContinuousContractRuleMsg dataRuleMsg)
   {
      return Create(dataRuleMsg, false);
   }

   /// <summary>
   /// Spot-month takes precedence when a message carries both rules, and a message carrying neither
   /// reaches the null branch.
   /// </summary>
   private static Option<ContinuousContractRule> Create(ContinuousContractRuleMsg dataRuleMsg, bool isUserDefined)
   {
      return dataRuleMsg.SpotMonthRule != null ? GetSpotMonthRule(dataRuleMsg, isUserDefined)
         : dataRuleMsg.ScheduleRule != null ? GetScheduleRule(dataRuleMsg, isUserDefined)
         : null;
   }

   private static ContinuousContractRule GetScheduleRule(ContinuousContractRuleMsg dataRuleMsg, bool isUserDefined)
   {
      // Each item's raw ID is wrapped as a ContractID, and the items keep the order they had in
      // the message.
      var items = dataRuleMsg.ScheduleRule.Items
         .Select(i => new ScheduleRuleItem(ContractID.Create(i.ContractID), i.SwitchDate, i.IsEnabled))
         .ToList();
      return new ContinuousContractRule(new ScheduleSplicingRule(items), dataRuleMsg.Adjustment, isUserDefined);
   }

   private static ContinuousContractRule GetSpotMonthRule(ContinuousContractRuleMsg dataRuleMsg, bool isUserDefined)
   {
      return new ContinuousContractRule(
         new SpotMonthSplicingRule(dataRuleMsg.SpotMonthRule.DeltaDays), dataRuleMsg.Adjustment, isUserDefined);
   }
}

internal static class ContinuousContractRuleFuncs
{
   /// <summary>
   /// Goes through the client-facing form so the message is built from the same properties API
   /// callers read.
   /// </summary>
   internal static ContinuousContractRuleMsg ToMessage(this ContinuousContractRule rule, BaseContractID baseContractID)
   {
      return ToMessage(rule.ToClient(), baseContractID);
   }

   private static ContinuousContractRuleMsg ToMessage(this IContinuousContractRule rule, BaseContractID baseContractID)
   {
      // ValueUnsafe leaves the absent rule kind null, so the message carries only the kind this
      // rule holds.
      return new ContinuousContractRuleMsg
      {
         BaseContractID = baseContractID.Value,
         Adjustment = rule.Adjustment,
         SpotMonthRule = rule.ToSpotMonthRule().ValueUnsafe(),
         ScheduleRule = rule.ToScheduleRule().ValueUnsafe()
      };
   }

   private static Option<ScheduleSplicingRuleMsg> ToScheduleRule(this IContinuousContractRule rule)
   {
      // Optional turns the null ScheduleRule of a spot-month rule into None, so Map is skipped and
      // no schedule message is built.
      var optionalScheduleRule = Optional(rule.ScheduleRule);
      return optionalScheduleRule.Map(scheduleRule => new ScheduleSplicingRuleMsg
      {
         Items = scheduleRule.Items.Select(i => new ScheduleRuleItemMsg
         {
            ContractID = i.ContractID.Value,
            IsEnabled = i.IsEnabled,
            SwitchDate = i.SwitchDate
         })
         .ToList()
      });
   }

   private static Option<SpotMonthSplicingRuleMsg> ToSpotMonthRule(this IContinuousContractRule rule)
   {
      // For a schedule rule SpotMonthRule is null, which Optional maps to None, so no spot-month
      // message is produced.
      var optionalSpotMonthRule = Optional(rule.SpotMonthRule);
      return optionalSpotMonthRule.Map(spotMonthRule => new SpotMonthSplicingRuleMsg
                                                         {
                                                            DeltaDays = spotMonthRule.DeltaDays
                                                         });
   }
}
