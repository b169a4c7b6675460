/*
 * Builds the expiration filter entries for an option chain: one entry per supplied expiration, in
 * time order, followed by a closing "All" range. Each entry is a DateRangeFilter whose Test
 * decides whether an ExpDateTime belongs to it. Single-expiration entries also require the same
 * expiration type and base symbol, while the "All" entry checks only the date range. Equality and
 * hashing use the caption alone, so two entries with the same text count as the same selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.WinForms.ExtCombo;

namespace BRIRETO.Clients.WinForms.Controls.OptionsChain
{
  public class OptionChainExpirationCombo : ExtCombo<OptionChainExpirationCombo.DateRangeFilter>
  {
    public struct DateRangeFilter : IEquatable<DateRangeFilter>
    {
      private readonly DateTime _min;
      private readonly DateTime _max;
      private readonly string _caption;
      private readonly ExpirationType _expirationType;
      private readonly string _baseOption;

      /// <summary>
      /// True only for entries built from one ExpDateTime, so Test adds the expiration type and
      /// base symbol checks just for those.
      /// </summary>
      private readonly bool _useExpTypeAndBaseOption;

      public DateRangeFilter(ExpDateTime expDateTime)
      {
        _min = _max = expDateTime.Time;
        _expirationType = expDateTime.ExpirationType;
        _caption = expDateTime.ToString();
        _baseOption = expDateTime.BaseSymbol;
        _useExpTypeAndBaseOption = true;
      }

      public DateRangeFilter(DateTime min, DateTime max, string caption)
      {
        _min = min;
        _max = max;
        _caption = caption;
        _useExpTypeAndBaseOption = false;
        _expirationType = default(ExpirationType);
        _baseOption = null;
      }

      public bool Test(ExpDateTime item)
      {
        // Both bounds are inclusive, and a single-expiration entry has min equal to max, so only
        // an exact time match passes.
        var dateMatch = item.Time >= _min && item.Time <= _max;
        if (!_useExpTypeAndBaseOption)
        {
          return dateMatch;
        }

        return dateMatch && item.ExpirationType == _expirationType && item.BaseSymbol == _baseOption;
      }

      public override string ToString()
      {
        return _caption;
      }

      public bool Equals(DateRangeFilter other)
      {
        // Only the caption is compared, so two expirations whose ToString texts are the same are
        // treated as equal entries.
        return String.Equals(_caption, other._caption);
      }

      public override int GetHashCode()
      {
        // Matches Equals by hashing the same caption, which keeps dictionary and set lookups
        // consistent with equality.
        return _caption.GetHashCode();
      }

      /// <summary>
      /// The default value: both bounds are DateTime.MinValue and the caption is null. First
      /// returns it when nothing is loaded.
      /// </summary>
      public static DateRangeFilter Empty;
    }

    public const string All = "All";
    public const string Leaps = "LEAPS";
    public const string AllLeaps = "All+LEAPS";

    public OptionChainExpirationCombo()
    {
      DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    }

    public void LoadDates(IEnumerable<ExpDateTime> availableDates)
    {
      // With no dates, begin becomes DateTime.MaxValue, so the "All" range starts after its own
      // end of one year from now and matches nothing.
      List<ExpDateTime> sorted = availableDates.OrderBy(date => date.Time).ToList();

      // ReSharper disable once ReplaceWithSingleCallToFirstOrDefault
      DateTime begin = sorted.Any() ? sorted.First().Time : DateTime.MaxValue;
      // For example, three expirations give four entries: the three dates in time order, then
      // "All", which covers the earliest of them through one year from now.
      Load(sorted.Select(date => new DateRangeFilter(date))
        .Concat(new DateRangeFilter(begin, DateTime.Now.AddYears(1), All)
        .Yield())
      );
    }

    /// <summary>
    /// Gives the earliest expiration entry, or "All" when the loaded input was empty, or Empty if
    /// Load was never called.
    /// </summary>
    public DateRangeFilter First => m_Values.Count > 0 ? m_Values[0] : DateRangeFilter.Empty;
  }
}
