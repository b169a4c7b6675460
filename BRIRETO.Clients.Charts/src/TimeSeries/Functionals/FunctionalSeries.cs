/*
 * Combines two series bar by bar through a two-argument operation. Its text comes from a format
 * with {0} and {1} standing for the operands' texts. The result is as long as the longer operand
 * and borrows its timestamps from the first operand.
 */
namespace BRIRETO.Clients.Charts.TimeSeries.Functionals
{
	using System;

	using BRIRETO.Clients.Charts.Utils;

	public class FunctionalSeries : Series
	{
		#region Private fields and types

		protected readonly Series _S1;
		protected readonly Series _S2;
		private readonly OperationDelegate _operation;
		private readonly string _textFormat;

		public delegate double OperationDelegate(double value1, double value2);

		#endregion

		#region Public properties

		public override int Length { get { return Math.Max(_S1.Length, _S2.Length); } }

		public override string Text { get { return string.Format(_textFormat, _S1.Text, _S2.Text); } }

		public override ITimeArr Timestamps { get { return _S1.Timestamps; } }

		#endregion

		#region Public functions

		public FunctionalSeries(Series s1, Series s2, OperationDelegate operation, string format)
		{
			_S1 = s1;
			_S2 = s2;
			_operation = operation;
			// Parentheses are added once here, so a nested expression's text keeps its grouping:
			// "{0}-{1}" over Close and Open gives "(Close-Open)".
			_textFormat = "(" + format + ")";
		}

		#endregion

		public override double this[int Bar, SeriesOrder SeriesOrder]
		{
			get
			{
				var value1 = (double)_S1[Bar, SeriesOrder];
				var value2 = (double)_S2[Bar, SeriesOrder];
				// The bar is NaN only when both operands are NaN. A single NaN counts as 0, so 5
				// minus NaN gives 5.
				if (double.IsNaN(value1) && double.IsNaN(value2))
				{
					return double.NaN;
				}
				if (double.IsNaN(value1))
				{
					value1 = 0d;
				}
				if (double.IsNaN(value2))
				{
					value2 = 0d;
				}
				return _operation(value1, value2);
			}
			set { throw new System.Exception("The method or operation is not implemented."); }
		}
	}
}
