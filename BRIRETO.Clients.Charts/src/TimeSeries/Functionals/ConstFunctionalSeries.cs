/*
 * Wraps one series and combines each of its values with a fixed constant through a caller-given
 * operation, such as adding 2 to every bar.
 */
namespace BRIRETO.Clients.Charts.TimeSeries.Functionals
{
	public class ConstFunctionalSeries : WrappedSeries
	{
		#region Private fields and types

		private readonly double _constant;
		private readonly FunctionalSeries.OperationDelegate _operation;
		private readonly string _textFormat;

		#endregion

		#region Public functions

		public ConstFunctionalSeries(Series s, double value, FunctionalSeries.OperationDelegate operation, string format) : base(s)
		{
			_constant = value;
			_operation = operation;
			_textFormat = format;
		}

		#endregion

		/// <summary>
		/// The format gets parentheses around it, with {0} as the wrapped text and {1} as the
		/// constant: format "{0}+{1}" over Close with 2 gives "(Close+2)".
		/// </summary>
		public override string Text { get { return string.Format("(" + _textFormat + ")", Original.Text, _constant); } }

		public override double this[int Index, SeriesOrder SeriesOrder]
		{
			get
			{
				var value = (double)Original[Index, SeriesOrder];
				// A missing bar is still computed, as 0 against the constant: NaN with an adding
				// operation and constant 2 gives 2.
				if (double.IsNaN(value))
				{
					value = 0d;
				}
				return _operation(value, _constant);
			}
			set { throw new System.Exception("Cannot set to array expression"); }
		}
	}
}
