/*
 * Rules that relate a later leg's option type to the first leg's. ShouldBe checks a concrete pair
 * of put flags. GetValues yields the put flag a dependent leg may take, given the reference leg's
 * flag, where null means the type is left open. Each variant shown yields exactly one value.
 */
using System.Collections.Generic;

namespace BRIRETO.Domain.Strategies
{
	internal abstract class OptionTypeDependencyPolicy
	{
		public abstract bool ShouldBe(bool firstLegPut, bool nthLegPut);
		public abstract IEnumerable<bool?> GetValues(bool? refPut);

		public class SameType : OptionTypeDependencyPolicy
		{
			public override bool ShouldBe(bool firstLegPut, bool nthLegPut) { return firstLegPut == nthLegPut; }

			public override IEnumerable<bool?> GetValues(bool? refPut)
			{
				yield return refPut;
			}
		}

		public class Invert : OptionTypeDependencyPolicy
		{
			public override bool ShouldBe(bool firstLegPut, bool nthLegPut) { return firstLegPut != nthLegPut; }

			public override IEnumerable<bool?> GetValues(bool? refPut)
			{
				// A null reference stays null instead of being inverted. For example, true yields
				// false and false yields true.
				yield return refPut == null ? (bool?)null : !refPut.Value;
			}
		}

		public class Ignore : OptionTypeDependencyPolicy
		{
			/// <summary>
			/// Accepts every pair of flags and yields null, so the dependent leg's option type is
			/// not constrained.
			/// </summary>
			public override bool ShouldBe(bool firstLegPut, bool nthLegPut) { return true; }

			public override IEnumerable<bool?> GetValues(bool? refPut)
			{
				yield return null;
			}
		}

		public class Put : OptionTypeDependencyPolicy
		{
			public override bool ShouldBe(bool firstLegPut, bool nthLegPut) { return nthLegPut; }

			public override IEnumerable<bool?> GetValues(bool? refPut)
			{
				yield return true;
			}
		}

		public class Call : OptionTypeDependencyPolicy
		{
			public override bool ShouldBe(bool firstLegPut, bool nthLegPut) { return !nthLegPut; }

			public override IEnumerable<bool?> GetValues(bool? refPut)
			{
				yield return false;
			}
		}
	}
}
