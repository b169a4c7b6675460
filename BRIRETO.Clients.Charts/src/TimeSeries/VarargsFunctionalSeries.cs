/*
 * Combines any number of series bar by bar through one operation that takes all their values at
 * once. Its length is the longest parameter's length and its timestamps come from the first
 * parameter. Its text is just the function name followed by "()".
 */
namespace BRIRETO.Clients.Charts.TimeSeries
{
	using System.Linq;

	///<summary>
	/// Functional series
	/// </summary>
	public class VarargsFunctionalSeries : Series
	{
		#region Protected fields

		protected readonly Series[] Parameters;

		#endregion

		#region Private fields and types

		private readonly string _textFormat;
		private readonly OperationDelegate _operation;

		public delegate double OperationDelegate(params double[] values);

		#endregion

		#region Public functions

		public VarargsFunctionalSeries(OperationDelegate operation, string funcName, params Series[] parameters)
		{
			Parameters = parameters;
			_operation = operation;
			_textFormat = funcName;
		}

		public VarargsFunctionalSeries(OperationDelegate operation, params Series[] parameters) : this(operation, "func", parameters)
		{
		}

		#endregion

		#region Public properties

		///<summary>
		/// Общая длина серии
		/// </summary>
		public override int Length
		{
			// The appended 0 keeps Max from failing on an empty parameter list, which then gives
			// length 0.
			get { return Parameters.Select(s => s.Length).Concat(new[] { 0 }).Max(); }
		}

		/// <Summary>
		/// Текст 
		/// </Summary>
		public override string Text
		{
			get { return _textFormat + "()"; }
		}

		public override ITimeArr Timestamps { get { return Parameters[0].Timestamps; } }

		public override double this[int Bar, SeriesOrder SeriesOrder]
		{
			get
			{
				var values = new double[Parameters.Length];
				// allZeroes stays true only if every parameter is NaN at this bar. NaN values are
				// passed to the operation as 0, so (NaN, 3) becomes (0, 3). A bar where all
				// parameters are NaN, or an empty parameter list, returns NaN without calling the
				// operation.
				var allZeroes = true;
				for (var i = 0; i < values.Length; i++)
				{
					var cur = Parameters[i][Bar, SeriesOrder];
					if (double.IsNaN(cur))
					{
						cur = 0d;
					}
					else
					{
						allZeroes = false;
					}
					values[i] = cur;
				}
				if (allZeroes)
				{
					return double.NaN;
				}

				return _operation(values);
			}
			set { throw new System.Exception("The method or operation is not implemented."); }
		}

		#endregion
	}
}
