/*
 * A configurable restraint identified by a group type and a restraint kind. Validate maps the
 * request's subscription type to a group and applies the check only when that group shares bits
 * with ApplicableType. Amount always passes. Days requires the request range to touch a window
 * built from today's UTC date and Value. BackprocessItems caps Interval at Value.
 */
using System;
using BRIRETO.Domain.Common.Structures;

namespace BRIRETO.Domain.Common.Restraints
{
	public class TypedPriceRestraint : PriceRestraint
	{
		public TypedPriceRestraint(RestraintType type, GroupType applicableType, int value)
		{
			Type = type;
			ApplicableType = applicableType;
			Value = value;
		}

        public GroupType ApplicableType { get; }

		public RestraintType Type { get; }

		/// <summary>
		/// Can be changed after construction; Key does not depend on it.
		/// </summary>
		public int Value { get; set; }

		/// <summary>
		/// Ticks with Days gives the key "Ticks_Days".
		/// </summary>
		public override string Key => GetKey(Type, ApplicableType);

		/// <summary>
		/// Subscription types not listed here map to None.
		/// </summary>
		private static GroupType GetGroupType(SubscriptionType type)
		{
			switch (type)
			{
				case SubscriptionType.Tick:
				    return GroupType.Ticks;

				case SubscriptionType.TickBar:
				case SubscriptionType.VolumeBar:
				case SubscriptionType.RangeBar:
				case SubscriptionType.SecondBar:
				case SubscriptionType.MomentumBar:
				    return GroupType.TickBased;

			    case SubscriptionType.Bar:
				    return GroupType.IntraDay;

				case SubscriptionType.DayBar:
				case SubscriptionType.WeeklyBar:
				case SubscriptionType.MonthlyBar:
				    return GroupType.DayBased;

                case SubscriptionType.NLineBreakBar:
				    return GroupType.Aggregated;

                default:
				    return GroupType.None;
			}
		}

		public override bool Validate(IPriceRestraintContext item)
		{
			// When the bitwise AND is zero, the restraint does not apply and the request passes.
			if ((GetGroupType(item.Type) & ApplicableType) > 0)
			{
				switch (Type)
				{
					case RestraintType.Amount:
					    return true;

					case RestraintType.Days:
					    // An amount-based request uses DateTime.MinValue as its start, so only its
					    // EndDate has to reach the window.
					    var startdate = item.Amount > 0 ? DateTime.MinValue : item.StartDate;
					    // Touching ranges count, because IntersectsOrAdjacent compares with <= at
					    // both ends.
					    return Tools.GetLimitedRange(DateTime.UtcNow.Date, Value).IntersectsOrAdjacent(new Range(startdate, item.EndDate));

					case RestraintType.BackprocessItems:
					    return item.Interval <= Value;
				}
			}

			return true;
		}

		public static string GetKey(RestraintType type, GroupType applicableType)
		{
			return $"{applicableType}_{type}";
		}
	}
}
