
namespace BRIRETO.Domain.Strategies
{
	public abstract class QtyDependencyPolicy : IQtyDependencyPolicy
	{
		public abstract string GetRule(int index);
		public abstract bool IsValid(int referenceWeight, int weight);
		public abstract QuantityRange ShouldBe(int referenceWeight);

		/// <summary>
		/// makes a 1:k ratio
		/// </summary>
		public abstract class RatioCoefficient : QtyDependencyPolicy
		{
			public int Coefficient { get; }
			protected RatioCoefficient(int coefficient)
			{
				Coefficient = coefficient;
			}

			public override bool IsValid(int referenceWeight, int weight) { return Apply(referenceWeight) == weight; }

			public override QuantityRange ShouldBe(int referenceWeight) { return new QuantityRange(Apply(referenceWeight)); }

			protected abstract int Apply(int weight);
		}

		/// <summary>
		/// makes a 1:k ratio by multiplying the reference quantity
		/// </summary>
		public class MultiplyCoefficient : RatioCoefficient
		{
			protected MultiplyCoefficient(int coefficient) : base(coefficient) { }

			protected override int Apply(int weight) { return weight * Coefficient; }

			public override string GetRule(int index)
			{
				return $"{Coefficient}Q1=Q{index + 1}";
			}
		}

		/// <summary>
		/// Determines a 2:1 leg dependency.
		/// </summary>
		public class x2 : MultiplyCoefficient { public x2() : base(2) { } }

		/// <summary>
		/// Determines a 3:1 leg dependency.
		/// </summary>
		public class x3 : MultiplyCoefficient { public x3() : base(3) { } }

		/// <summary>
		/// Determines a 1:1 leg dependency.
		/// </summary>
		public class Equal : QtyDependencyPolicy
		{
			public override string GetRule(int index)
			{
				return $"Q1=Q{index + 1}";
			}

			public override bool IsValid(int referenceWeight, int weight) { return weight == referenceWeight; }

			public override QuantityRange ShouldBe(int referenceWeight) { return new QuantityRange(referenceWeight); }
		}

		/// <summary>
		/// Determines dependency where 2nd leg, 3rd leg and 4th leg must have quantity greater than the 1st leg quantity.
		/// </summary>
		public class MoreThan : QtyDependencyPolicy
		{
			public override string GetRule(int index)
			{
				return $"Q1<Q{index + 1}";
			}

			public override bool IsValid(int referenceWeight, int weight) { return weight > referenceWeight; }

			public override QuantityRange ShouldBe(int referenceWeight) { return new QuantityRange(referenceWeight + 1, int.MaxValue); }
		}

		/// <summary>
		/// Determines dependency where we don't care about quantity.
		/// </summary>
		public class Ignore : QtyDependencyPolicy
		{
			public override string GetRule(int index)
			{
				return string.Empty;
			}

			public override bool IsValid(int referenceWeight, int weight) { return true; }

			public override QuantityRange ShouldBe(int referenceWeight) { return new QuantityRange(int.MinValue, int.MaxValue); }
		}
	}
}
