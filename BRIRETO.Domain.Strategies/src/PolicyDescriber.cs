/*
 * Builds text descriptions of a strategy from its first-leg policy and its later-leg policies.
 * GetDescriptions and GetDetails both expand the policies into every leg combination by
 * depth-first recursion. The first-leg policy yields the starting options. Each non-skipped later
 * policy is then given the legs chosen so far and yields its possible next legs. Describe turns
 * each combination into one compact line. DescribeInDetail picks one combination matching the
 * requested side and prints per-leg lines plus summarized strike and expiration notes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BRIRETO.Domain.Strategies.Values;

namespace BRIRETO.Domain.Strategies
{
	internal static class PolicyDescriber
	{
		public static string Describe(
			IStrategyPolicy policy,
			IFirstLegPolicy firstLegPolicy,
			IEnumerable<INthLegPolicy> legPolicies)
		{
			var notUsedPrefix = string.Empty;

			var result = new StringBuilder();
			foreach (var c in GetDescriptions(firstLegPolicy, legPolicies))
			{
				var name = policy.Name + "(" + policy.CQGStrategyName + ")";

				// Produces one line per leg combination, in the form Name(CQGName):L<leg
				// count>.<codes>.
				result.AppendLine($"{name}:L{c.Length}.{MakeDescription(c)}{notUsedPrefix}");
			}

			return result.ToString().Trim();
		}

		public static string DescribeInDetail(
			IStrategyPolicy policy,
			IFirstLegPolicy firstLegPolicy,
			IEnumerable<INthLegPolicy> legPolicies,
			OrderSide side
		)
		{
			var result = new StringBuilder();
			var cases = GetDetails(firstLegPolicy, legPolicies).ToList();
			// Takes the first combination whose first leg has the requested side, falling back to
			// the first combination. If the policies produce no combination at all, cases[0]
			// throws.
			var choice = cases.FirstOrDefault(legs => legs[0].Side == side) ?? cases[0];
			var nonFirstLegs = choice.Skip(1).ToList();
			// Strike details are moved into one closing line only when every non-first leg can be
			// summarized and all of them share a single description. With no non-first legs, the
			// distinct count is 0, so nothing is hidden.
			var hideStrikeDetails = nonFirstLegs.All(l => l.StrikeDetails.CanBeSummarized) && nonFirstLegs.Select(l => l.StrikeDetails.Description).Distinct().Count() == 1;
			var hideExpirationDetails = nonFirstLegs.All(l => l.ExpirationDetails.CanBeSummarized) && nonFirstLegs.Select(l => l.ExpirationDetails.Description).Distinct().Count() == 1;
			// Both counters are passed by ref into LegDetails.ToString. After the loop, a value
			// above 1 makes the matching summary word plural.
			int index = 1, sameIndex = 1;
			foreach (var leg in choice)
			{
				result.AppendLine(leg.ToString(!hideStrikeDetails, ref index, !hideExpirationDetails, ref sameIndex));
			}
			if (hideStrikeDetails)
			{
				result.AppendLine(nonFirstLegs[0].StrikeDetails.Description + " Strike" + (index > 1 ? "s" : string.Empty));
			}
			if (hideExpirationDetails)
			{
				result.AppendLine(nonFirstLegs[0].ExpirationDetails.Description + " Expiration" + (sameIndex > 1 ? "s" : string.Empty));
			}
			return result.ToString().Trim();
		}

		internal static IEnumerable<LegDetails[]> GetDetails(
			IFirstLegPolicy firstLegPolicy,
			IEnumerable<INthLegPolicy> legPolicies
		)
		{
			// Skipped policies are dropped up front, so the recursion index counts only active
			// legs.
			var policies = new List<INthLegPolicy>();
			foreach (INthLegPolicy leg in legPolicies)
			{
				if (!leg.ShouldBeSkipped)
				{
					policies.Add(leg);
				}
			}

			return firstLegPolicy.GetDetails()
				.SelectMany(details => CollectDetails(0, policies, new Stack<LegDetails>(new[] { details })));
		}

		private static IEnumerable<LegDetails[]> CollectDetails(
			int index,
			IList<INthLegPolicy> policies,
			Stack<LegDetails> details)
		{
			// ToArray lists the stack from most recent to oldest, so the array is reversed to put
			// the first leg at position 0. Each call builds a new array, so later Push and Pop
			// calls do not alter arrays already yielded.
			var current = details.ToArray();
			Array.Reverse(current);
			if (index >= policies.Count)
			{
				yield return current;
				yield break;
			}

			foreach (LegDetails description in policies[index].GetDetails(current))
			{
				// Pushing before recursing and popping afterwards keeps the shared stack equal to
				// the current path. For example, 2 first-leg options followed by policies offering
				// 2 choices and 1 choice yield 2×2×1 = 4 arrays.
				details.Push(description);
				foreach (LegDetails[] item in CollectDetails(index + 1, policies, details))
				{
					yield return item;
				}
				details.Pop();
			}
		}

		internal static IEnumerable<LegDescription[]> GetDescriptions(
			IFirstLegPolicy firstLegPolicy,
			IEnumerable<INthLegPolicy> legPolicies
		)
		{
			// Applies the same skip filter as GetDetails.
			var policies = legPolicies.Where(leg => !leg.ShouldBeSkipped).ToList();
			return firstLegPolicy.Describe()
				.SelectMany(description => CollectCases(0, policies, new Stack<LegDescription>(description.Yield())));
		}

		private static IEnumerable<LegDescription[]> CollectCases(
			int index,
			IList<INthLegPolicy> policies,
			Stack<LegDescription> descriptions)
		{
			var current = descriptions.ToArray();
			Array.Reverse(current);
			if (index >= policies.Count)
			{
				yield return current;
				yield break;
			}

			// Mirrors CollectDetails, but works with LegDescription and asks each policy through
			// Describe.
			foreach (LegDescription description in policies[index].Describe(current))
			{
				descriptions.Push(description);
				foreach (LegDescription[] item in CollectCases(index + 1, policies, descriptions))
				{
					yield return item;
				}
				descriptions.Pop();
			}
		}

		/// <summary>
		/// Builds a dot-separated code in this order: the first letter of the first leg's contract
		/// kind, a P or C per leg (blank when unspecified), the first letter of each side, and then
		/// the non-empty quantity, base contract, expiration and strike rules, each joined by ';'.
		/// </summary>
		private static string MakeDescription(LegDescription[] legs)
		{
			var buffer = new string[]
			{
				legs[0].ContractKind.ToString()[0].ToString(),
				string.Join(string.Empty, legs.Select(leg => leg.IsPut.HasValue ? leg.IsPut.Value ? "P" : "C" : string.Empty)),
				string.Join(string.Empty, legs.Select(leg => leg.Side.ToString()[0].ToString())),
				string.Join(";", legs.Where(leg => !string.IsNullOrEmpty(leg.QtyRule)).Select(leg => leg.QtyRule)),
				string.Join(";", legs.Where(leg => !string.IsNullOrEmpty(leg.BaseContractRule)).Select(leg => leg.BaseContractRule)),
				string.Join(";", legs.Where(leg => !string.IsNullOrEmpty(leg.ExpirationDateRule)).Select(leg => leg.ExpirationDateRule)),
				string.Join(";", legs.Where(leg => !string.IsNullOrEmpty(leg.StrikeRule)).Select(leg => leg.StrikeRule))
			};
			var result = new StringBuilder();
			foreach (var item in buffer)
			{
				// Empty parts are skipped, so the output never contains consecutive dots.
				if (!string.IsNullOrEmpty(item))
				{
					result.Append('.');
					result.Append(item);
				}
			}
			// Every part was prefixed with '.', so the leading one is removed here.
			return result.ToString().TrimStart('.');
		}
	}
}
