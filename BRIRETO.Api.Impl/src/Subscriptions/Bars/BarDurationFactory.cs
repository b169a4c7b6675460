/*
 * Builds Duration values from a start time, a start and end, an amount, or an amount with an end,
 * leaving the unused parts null. The start-only overload is always Continuous. The amount-only
 * overload defaults to Continuous, and overloads taking an end default to OneTime.
 */
namespace BRIRETO.Api.Impl.Subscriptions.Bars {
using System;
using Api.Subscriptions;
using Api.Subscriptions.Bars;

internal class BarDurationFactory : IBarDurationFactory {
  public Duration Create(DateTime start) => new Duration(start, null, null, Continuity.Continuous);

  public Duration Create(DateTime  start,
                         DateTime  end,
                         Continuity continuity = Continuity.OneTime) =>
      new Duration(start, end, null, continuity);

  public Duration Create(int       amount,
                         Continuity continuity = Continuity.Continuous) =>
      new Duration(null, null, amount, continuity);

  public Duration Create(int       amount,
                         DateTime  end,
                         Continuity continuity = Continuity.OneTime) =>
      new Duration(null, end, amount, continuity);
}
}
