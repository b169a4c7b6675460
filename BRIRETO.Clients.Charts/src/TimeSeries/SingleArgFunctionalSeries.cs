using System;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;

namespace BRIRETO.Clients.Charts.TimeSeries
{
    /// <summary>
    /// A <see cref="Series"/> whose values are computed from another <see cref="Series"/> by a single-argument function.
    /// </summary>
    public class SingleArgFunctionalSeries : Series
    {
        protected readonly Series Parameter;
        private readonly string _textFormat;

        private readonly OperationDelegate _operation;

        /// <summary>
        /// Used to define calculations of a <see cref="SingleArgFunctionalSeries"/>.
        /// </summary>
        /// <param name="value">The value of a <see cref="Series"/> at a given index.</param>
        /// <returns></returns>
        public delegate double OperationDelegate(double value);



        /// <summary>
        /// Initializes a <see cref="SingleArgFunctionalSeries"/>.
        /// </summary>
        /// <param name="operation">Algorithm of calculations according to a <see cref="OperationDelegate"/>.</param>
        /// <param name="funcName">Name of the appropriate function.</param>
        /// <param name="parameter">The source series.</param>
        public SingleArgFunctionalSeries(OperationDelegate operation, string funcName, Series parameter)
        {
            Parameter = parameter;
            _operation = operation;
            _textFormat = funcName;
        }

        /// <summary>
        /// Initializes a <see cref="SingleArgFunctionalSeries"/> with default function name.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <param name="parameter">The parameter.</param>
        public SingleArgFunctionalSeries(OperationDelegate operation, Series parameter) : this(operation, "func", parameter) { }

        /// <inheritdoc />
        public override string Text
        {
            get => _textFormat + "()";
        }

        /// <inheritdoc />
        public override int Length
        {
            get => Parameter.Length;
        }

        /// <inheritdoc />
        public override ITimeArr Timestamps
        {
            get => Parameter.Timestamps;
        }

        /// <inheritdoc />
        public override double this[int Bar, SeriesOrder SeriesOrder]
        {
            get
            {
                double value = Parameter[Bar, SeriesOrder];
                return _operation(value);
            }
            set => throw new
                Exception("The method or operation is not implemented.");
        }
    }
}
