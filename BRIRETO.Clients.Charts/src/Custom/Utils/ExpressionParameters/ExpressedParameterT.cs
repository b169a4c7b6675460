/*
 * A typed expression parameter. It either holds a result fixed at construction or builds its Text
 * lazily against the CustomIndicator that is current when Evaluate runs. Evaluate compiles and
 * initialises against that owner, remembers the owner's Guid, and then takes the result from the
 * base Evaluate.
 */
using System;
using BRIRETO.Clients.Charts.Expressions;
using BRIRETO.Clients.Charts.TimeSeries;

namespace BRIRETO.Clients.Charts.Custom.Utils.ExpressionParameters
{
	public class ExpressedParameterT<TResult> : ExpressedParameter
	{
		private readonly TResult result;
		private readonly bool isResultInitialized;
		/// <summary>
		/// Holds the Guid of the indicator the expression was last built for, and is -1 until the
		/// first build.
		/// </summary>
		private int OwnerIndicatorGUID = -1;

		public ExpressedParameterT() {}

		public ExpressedParameterT(string Text) : base(Text)
		{
		}

		public ExpressedParameterT(TResult result) : base(string.Empty)
		{
			this.result = result;
			// A Series supplies its own Text; any other result uses ToString, so the editor shows
			// readable text.
			Text = result is Series ? (result as Series).Text : result.ToString();
			isResultInitialized = true;
		}

		public TResult Evaluate()
		{
			if (isResultInitialized)
				return result;
             CustomIndicator owner = CustomIndicatorInternal.CurrentContext as CustomIndicator;
			// When a different indicator is current, Downgrade is called before the state check
			// below.
			if (owner != null && OwnerIndicatorGUID != owner.Guid)
				Downgrade();
			// A build happens only with non-empty text, a current owner, and a state that is
			// neither Undefined nor at least Built. Compile is skipped when the state is already
			// Compiled.
			if (!string.IsNullOrEmpty(Text) && State < ExpressionState.Built && State != ExpressionState.Undefined && State < ExpressionState.Built && owner != null)
			{
				if (State != ExpressionState.Compiled)
					Compile(new CustomIndicatorCalculator(owner));
				Initialize(owner);
				OwnerIndicatorGUID = owner.Guid;
			}

			object calc = base.Evaluate();
			// A null result, or one of another type, gives default(TResult), for example false for
			// bool.
			return calc is TResult ? (TResult)calc : default(TResult);
		}

		protected internal override Type ResultType
		{
			get { return typeof (TResult); }
		}

		public static implicit operator TResult(ExpressedParameterT<TResult> te)
		{
			return te.Evaluate();
		}
	}
}
