/*
 * A value type describing a bar period: a unit, a size clamped to at least 1, a volume flag, a
 * session-boundary flag and an optional nested timeframe. It can be built from a subscription's
 * bar description, including nested sub-descriptions, or from explicit parts, and it maps back to
 * a SubscriptionType. Time-based units convert to minutes and a TimeSpan. Those minutes drive
 * equality, hashing and ordering, so 60 minutes and 1 hour compare equal. Other units compare by
 * unit, size and flags. ToString builds localized, plural-aware labels.
 */
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Subscriptions.Bars;
using BRIRETO.Api.Values.Subscriptions;
using BRIRETO.WinForms.Classes;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using System;
using System.Xml.Serialization;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.Charts.Utils {
    [Localized]
    public struct Timeframe : IComparable<Timeframe> {
        [XmlSerializable]
        public DependentTimeframe SubTimeframe;

        [XmlSerializable]
        public BarUnit Unit;

        [XmlSerializable]
        public bool IsVolumeBased;

        /// <summary>
        /// Every constructor and the Size setter clamp this to at least 1. A default(Timeframe)
        /// still has 0 here.
        /// </summary>
        private int _Size;

        [XmlSerializable]
        public bool IgnoreSessionBoundaries;

        public bool IsAggregatedFrame => SubTimeframe != null;

        public Timeframe(BarUnit unit, int size) {
            Unit = unit;
            _Size = Math.Max(1, size);
            IsVolumeBased = false;
            IgnoreSessionBoundaries = false;
            SubTimeframe = null;
        }

        private Timeframe(BarDescription description) {
            _Size = Math.Max(1, description.Interval);
            Unit = Convert(description.Type);
            IgnoreSessionBoundaries = description.IsIgnoreSessionBoundaries;
            IsVolumeBased = description.Type == SubscriptionType.VolumeBar;
            // Builds the nested timeframe recursively from SubDescription. When that is absent,
            // ValueUnsafe on None yields null.
            SubTimeframe = Optional(description.SubDescription)
                               .Map(_ => new DependentTimeframe(new Timeframe(_)))
                               .ValueUnsafe();
        }

        public Timeframe(SubscriptionType subscriptionType, int size, bool ignoreSessionBoundaries) {
            _Size = Math.Max(1, size);
            IgnoreSessionBoundaries = ignoreSessionBoundaries;
            Unit = Convert(subscriptionType);
            IsVolumeBased = subscriptionType == SubscriptionType.VolumeBar;
            SubTimeframe = null;

        }

        private static bool getIgnoreSessionBoundariesWorkaround(ISubscription subscription) {
            return subscription.Description.IsIgnoreSessionBoundaries;
        }
        private static bool getIgnoreSessionBoundaries(ISubscription subscription) {
            try {
                return getIgnoreSessionBoundariesWorkaround(subscription);
            }
            catch {
                return false;
            }
        }

        public static Timeframe Create(ISubscription subscription) {
            // A missing subscription or description gives default(Timeframe), whose Size is 0
            // rather than the clamped 1.
            return subscription?.Description == null ? default(Timeframe) : new Timeframe(subscription.Description);
        }

        /// <summary>
        /// Tick, tick-bar and volume-bar types all map to Ticks. Volume bars are told apart only by
        /// IsVolumeBased. Types not listed, such as Bar, fall back to Minutes.
        /// </summary>
        public static BarUnit Convert(SubscriptionType subscriptionType) {
            switch (subscriptionType) {
                case SubscriptionType.Tick:
                case SubscriptionType.TickBar:
                    return BarUnit.Ticks;
                case SubscriptionType.VolumeBar:
                    return BarUnit.Ticks;
                case SubscriptionType.RangeBar:
                    return BarUnit.Range;
                case SubscriptionType.MomentumBar:
                    return BarUnit.Momentum;
                case SubscriptionType.DayBar:
                    return BarUnit.Days;
                case SubscriptionType.WeeklyBar:
                    return BarUnit.WeeklyBar;
                case SubscriptionType.MonthlyBar:
                    return BarUnit.MonthlyBar;
                case SubscriptionType.SecondBar:
                    return BarUnit.SecondBar;
                case SubscriptionType.NLineBreakBar:
                    return BarUnit.NLineBreakBar;
            }

            return BarUnit.Minutes;
        }

        public Timeframe(bool isVolumeBased, int size) {
            _Size = Math.Max(1, size);
            IsVolumeBased = isVolumeBased;
            Unit = BarUnit.Ticks;
            IgnoreSessionBoundaries = false;
            SubTimeframe = null;
        }


        /// <summary>
        /// Example: 4 Hours gives 4 × 60 = 240, and 30 SecondBar gives 0.5. Non-time units give 0,
        /// and units missing from UnitMinutes give NaN.
        /// </summary>
        public double Minutes => Size * UnitMinutes(Unit);

        [XmlSerializable]
        public int Size {
            get { return this._Size; }
            set { this._Size = Math.Max(1, value); }
        }

        /// <summary>
        /// A week counts as 5 days and a month as 22 days, matching UnitMinutes. Units not listed
        /// return a zero span.
        /// </summary>
        public TimeSpan TimeSpan {
            get {
                switch (Unit) {
                    case BarUnit.SecondBar:
                        return TimeSpan.FromSeconds(Size);
                    case BarUnit.Minutes:
                        return TimeSpan.FromMinutes(Minutes);
                    case BarUnit.Hours:
                        return TimeSpan.FromHours(Size);
                    case BarUnit.Days:
                        return TimeSpan.FromDays(Size);
                    case BarUnit.WeeklyBar:
                        return TimeSpan.FromDays(5 * Size);
                    case BarUnit.MonthlyBar:
                        return TimeSpan.FromDays(22 * Size);
                }
                return TimeSpan.FromMinutes(0);
            }
        }

        public bool IsTimeBased {
            get {
                switch (Unit) {
                    case BarUnit.SecondBar:
                    case BarUnit.Minutes:
                    case BarUnit.Hours:
                    case BarUnit.Days:
                    case BarUnit.WeeklyBar:
                    case BarUnit.MonthlyBar:
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// True for one or more days, weeks or months. It is also true for equal durations in
        /// smaller units, such as 1440 minutes or 24 hours. NaN minutes give false.
        /// </summary>
        public bool IsDaily => Minutes >= 1440;

        public SubscriptionType SubscriptionType {
            get {
                // Minutes and Hours both map to Bar, so the hour unit is not kept in the
                // subscription type. An unlisted unit throws.
                switch (Unit) {
                    case BarUnit.Ticks:
                        return IsVolumeBased ? SubscriptionType.VolumeBar : SubscriptionType.TickBar;
                    case BarUnit.Minutes:
                    case BarUnit.Hours:
                        return SubscriptionType.Bar;
                    case BarUnit.Days:
                        return SubscriptionType.DayBar;
                    case BarUnit.Range:
                        return SubscriptionType.RangeBar;
                    case BarUnit.Momentum:
                        return SubscriptionType.MomentumBar;
                    case BarUnit.SecondBar:
                        return SubscriptionType.SecondBar;
                    case BarUnit.WeeklyBar:
                        return SubscriptionType.WeeklyBar;
                    case BarUnit.MonthlyBar:
                        return SubscriptionType.MonthlyBar;
                    case BarUnit.NLineBreakBar:
                        return SubscriptionType.NLineBreakBar;
                    default:
                        throw new NotImplementedException();
                }
            }
        }

        public override string ToString() {
            LocalizedPluralFormatter formatter = new LocalizedPluralFormatter();
            // A size of 1 uses singular labels for ticks, range and momentum (all with the Ticks
            // label), days, weeks and months. Volume-based size 1 falls through to the general
            // form.
            if (Size == 1) {
                switch (Unit) {
                    case BarUnit.Ticks:
                    case BarUnit.Range:
                    case BarUnit.Momentum:
                        if (!IsVolumeBased) {
                            return string.Format(formatter, "{0:Ticks}", PluralCategories.One);
                        }
                        break;
                    case BarUnit.Days:
                        return string.Format(formatter, "{0:Daily}", PluralCategories.One);
                    case BarUnit.WeeklyBar:
                        return string.Format(formatter, "{0:Weekly}", PluralCategories.One);
                    case BarUnit.MonthlyBar:
                        return string.Format(formatter, "{0:Monthly}", PluralCategories.One);
                }
            }

            // Example: 5 Minutes gives "5 " followed by the minute label formatted for 5.
            // Volume-based frames use the contract label instead of the unit label.
            string alias = IsVolumeBased ? string.Format(formatter, "{0:contract}", Size) : UnitAlias(Unit, Size);

            string ret = $"{Size} {alias}";
            if (Unit == BarUnit.NLineBreakBar) {
                ret += " over: " + (SubTimeframe?.Value.ToString() ?? "None");
            }
            return ret;
        }

        public override bool Equals(object obj) {
            if (obj is Timeframe) {
                Timeframe other = (Timeframe)obj;
                // Tick frames must match on size, volume flag and session flag. Range and Momentum
                // frames must match on size and session flag. NLineBreak frames of equal size must
                // have equal sub-timeframes, or both have none. Every other pair reaches the
                // default case.
                switch (Unit) {
                    case BarUnit.Ticks when other.Unit == BarUnit.Ticks:
                        return other.Size == Size
                            && IsVolumeBased == other.IsVolumeBased
                            && IgnoreSessionBoundaries == other.IgnoreSessionBoundaries;
                    case var _ when Unit == BarUnit.Range && other.Unit == BarUnit.Range:
                    case var _ when Unit == BarUnit.Momentum && other.Unit == BarUnit.Momentum:
                        return other.Size == Size && other.IgnoreSessionBoundaries == IgnoreSessionBoundaries;
                    case BarUnit.NLineBreakBar when other.Unit == BarUnit.NLineBreakBar
                                               && Size == other.Size:
                        return SubTimeframe == null && other.SubTimeframe == null ||
                               SubTimeframe != null && other.SubTimeframe != null &&
                               SubTimeframe.Value.Equals(other.SubTimeframe.Value);
                    default:
                        // Time-based frames with the same positive duration are equal whatever
                        // their unit or flags, so 60 Minutes equals 1 Hour. Otherwise, equality
                        // needs the same size and unit.
                        return
                            other.Minutes > 0 && other.Minutes == Minutes ||
                        other.Size == Size && other.Unit == Unit;
                }
            }
            return false;
        }

        public static bool operator !=(Timeframe one, Timeframe two) {
            // The static object.Equals boxes both values and calls the Equals override above.
            return !Equals(one, two);
        }

        public static bool operator ==(Timeframe one, Timeframe two) {
            return Equals(one, two);
        }

        public override int GetHashCode() {
            // Hashes by Minutes when it is positive, so 60 Minutes and 1 Hour get the same hash,
            // as Equals requires. Non-time frames hash by unit and size, which their equality
            // always requires.
            return Minutes > 0 ? Minutes.GetHashCode() : Unit.GetHashCode() * 31 + Size;
        }

        /// <summary>
        /// Chooses a format token per unit and formats size with it. Range and Momentum add a
        /// localized suffix. An unlisted unit leaves the alias empty and yields an empty string.
        /// </summary>
        public static string UnitAlias(BarUnit unit, int size = 0) {
            string alias = "";
            LocalizedPluralFormatter formatter = new LocalizedPluralFormatter();
            switch (unit) {
                case BarUnit.Ticks:
                    alias = "{0:ticks}";
                    break;
                case BarUnit.SecondBar:
                    alias = "{0:second}";
                    break;
                case BarUnit.Hours:
                    alias = "{0:hour}";
                    break;
                case BarUnit.Minutes:
                    alias = "{0:minute}";
                    break;
                case BarUnit.Days:
                    alias = "{0:day}";
                    break;
                case BarUnit.WeeklyBar:
                    alias = "{0:week}";
                    break;
                case BarUnit.MonthlyBar:
                    alias = "{0:month}";
                    break;
                case BarUnit.Range:
                    alias = "{0:ticks} " + Resources.Localize("(r)");
                    break;
                case BarUnit.Momentum:
                    alias = "{0:ticks} " + Resources.Localize("(m)");
                    break;
                case BarUnit.NLineBreakBar:
                    alias = "{0:line}";
                    break;
            }
            return string.Format(formatter, alias, size);
        }

        public static double UnitMinutes(BarUnit unit) {
            switch (unit) {
                case BarUnit.Ticks:
                case BarUnit.Range:
                case BarUnit.Momentum:
                case BarUnit.NLineBreakBar:
                    return 0;
                case BarUnit.SecondBar:
                    return 1.0 / 60;
                case BarUnit.Minutes:
                    return 1;
                case BarUnit.Hours:
                    return 60;
                case BarUnit.Days:
                    return 24 * 60;
                case BarUnit.WeeklyBar:
                    return 5 * 24 * 60;
                case BarUnit.MonthlyBar:
                    return 22 * 24 * 60;
            }

            return double.NaN;
        }

        /// <summary>
        /// A zero gives a tick frame whose size is clamped to 1. Negative minutes give a one-minute
        /// frame through the same clamp.
        /// </summary>
        public static Timeframe FromMinutes(int minutes) {
            return minutes == 0 ? new Timeframe(BarUnit.Ticks, 0) : new Timeframe(BarUnit.Minutes, minutes);
        }

        /// <summary>
        /// Only a positive whole number of days becomes a Days frame. Example: 1 day 2 hours has
        /// TotalDays 1.083, so it becomes 1560 minutes. Anything under a minute truncates to 0 and
        /// becomes one tick.
        /// </summary>
        public static Timeframe FromTimeSpan(TimeSpan ts) {
            if (ts.Days > 0 && ts.Days == ts.TotalDays)
                return new Timeframe(BarUnit.Days, ts.Days);

            return FromMinutes((int)ts.TotalMinutes);
        }

        public int CompareTo(Timeframe other) {
            // Orders first by duration. Two time-based frames with equal positive minutes are then
            // treated as equal without checking any other field.
            int ret = Minutes.CompareTo(other.Minutes); if (ret != 0) return ret;
            if (Minutes != 0) return 0;//all time-independent compares as 0

            ret = Unit.CompareTo(other.Unit); if (ret != 0) return ret;

            if (Unit == 0) { //ticks by definition
                ret = IsVolumeBased.CompareTo(other.IsVolumeBased); if (ret != 0) return ret;

            }

            // Frames with zero minutes are then ordered by unit, volume flag, size and session
            // flag.
            ret = Size.CompareTo(other.Size); if (ret != 0) return ret;

            ret = IgnoreSessionBoundaries.CompareTo(other.IgnoreSessionBoundaries); if (ret != 0) return ret;



            // A frame without a sub-timeframe sorts before one with a sub-timeframe. When both
            // have one, the order comes from comparing the sub-timeframes recursively.
            if (SubTimeframe == null) {
                if (other.SubTimeframe == null) {
                    return 0;
                }
                else {
                    return -1;
                }
            }
            if (other.SubTimeframe == null) {
                return 1;
            }
            ret = SubTimeframe.Value.CompareTo(other.SubTimeframe.Value);
            return ret;
        }

        /// <summary>
        /// Preset choices, starting with a one-tick, non-volume frame and rising to one day.
        /// </summary>
        public static Timeframe[] StandardValues = new[] {
            new Timeframe(false, 1),
            new Timeframe(BarUnit.Minutes, 1),
            new Timeframe(BarUnit.Minutes, 2),
            new Timeframe(BarUnit.Minutes, 3),
            new Timeframe(BarUnit.Minutes, 4),
            new Timeframe(BarUnit.Minutes, 5),
            new Timeframe(BarUnit.Minutes, 10),
            new Timeframe(BarUnit.Minutes, 15),
            new Timeframe(BarUnit.Minutes, 20),
            new Timeframe(BarUnit.Minutes, 30),
            new Timeframe(BarUnit.Hours, 1),
            new Timeframe(BarUnit.Hours, 4),
            new Timeframe(BarUnit.Days, 1)
        };
    }

    /// <summary>
    /// A reference wrapper that lets Timeframe hold a nested Timeframe. The parameterless
    /// constructor leaves Value as default(Timeframe), with Size 0.
    /// </summary>
    public class DependentTimeframe {
        [XmlSerializable]
        public Timeframe Value;

        public DependentTimeframe() {
        }

        public DependentTimeframe(Timeframe timeframe) {
            Value = timeframe;
        }
    }
}
