/*
 * Builds the slicer for a continuous base contract from its product calendar, stop time and
 * continuous contract rule. ToSlicer is the entry point, and Create picks the rule kind. The
 * helpers convert the API rule and calendar types into their domain counterparts before building a
 * ScheduleSlicer or a TimeSlicer.
 */
namespace BRIRETO.Api.Impl.Subscriptions.Continuous {
using System;
using System.Collections.Generic;
using System.Linq;
using Api.Contracts;
using Api.Contracts.Continuous;
using Contracts.Base;
using Contracts.Continuous;
using Domain.Common.Contracts;
using Domain.Common.Slicing;
using LanguageExt.UnsafeValueAccess;
using Api.Subscriptions;
using ContractMonth = BRIRETO.Api.Contracts.ContractMonth;

internal static class SlicerFactories {
  /// <summary>
  /// The stop time serves as the border time for both slicer kinds.
  /// </summary>
  public static Slicer ToSlicer(this BaseContract baseContract) =>
    Create(baseContract.ProductCalendar, baseContract.StopTime, baseContract.ContinuousContractRule);

  static Slicer Create(IReadOnlyList<ContractMonth>  productCalendar,
                       TimeSpan borderTime,
                       ContinuousContractRule rule) {
    // A schedule rule takes precedence; the spot-month rule is consulted only when no schedule
    // rule is present.
    return rule.ScheduleRule.Map(scheduleRule => GetScheduleSlicer(scheduleRule, productCalendar, borderTime))
               .OrElse(() => {
                 var spotMonthSlicer = rule.SpotMonthRule
                                           .Map(spotRule => GetSpotMonthSlicer(spotRule, productCalendar, borderTime));
                 return spotMonthSlicer;
               })
               .ValueUnsafe(); // at least one should exist
  }

  static Slicer GetScheduleSlicer(ScheduleSplicingRule rule,
                                  IReadOnlyList<ContractMonth> productCalendar,
                                  TimeSpan borderTime) =>
      new ScheduleSlicer(CreateContractMonths(productCalendar),
                         borderTime,
                         new Domain.Common.Splicing.ScheduleSplicingRule(rule.Items
                                                               .Select(i => new Domain.Common.Splicing.ScheduleRuleItem(
                                                                     i.ContractID.Value,
                                                                     i.SwitchDate,
                                                                     i.IsEnabled))
                                                               .ToList()));

  static Slicer GetSpotMonthSlicer(SpotMonthSplicingRule rule,
                                   IReadOnlyList<ContractMonth> productCalendar,
                                   TimeSpan borderTime) =>
      new TimeSlicer(CreateContractMonths(productCalendar),
                     borderTime,
                     new Domain.Common.Splicing.SpotMonthSplicingRule(rule.DeltaDays));

  /// <summary>
  /// Calendar entries keep their order and are reduced to the raw contract ID value, expiration
  /// date and expiration month.
  /// </summary>
  static IReadOnlyList<SlicerContractMonth> CreateContractMonths(IReadOnlyList<ContractMonth> productCalendar) =>
      productCalendar.Select(cm => new SlicerContractMonth(cm.ContractID.Value, cm.ExpirationDate, cm.ExpirationMonth))
                     .ToList();
}
}
