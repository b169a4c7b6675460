/*
 * A Calculator for library indicator formulas that resolves names through a fixed list of solvers:
 * contract info, custom indicator members, the prototype's parameters and series, general
 * functions, and MathEL functions. Root throws, and colons are not permitted.
 */
using System;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.Custom.Utils.NameSolvers;
using BRIRETO.Clients.Charts.Expressions;

using SeriesNameSolver = BRIRETO.Clients.Charts.Custom.Utils.NameSolvers.SeriesNameSolver;

namespace BRIRETO.Clients.Charts.Custom.Utils
{
	internal class LibraryIndicatorTranslator : Calculator
	{
		/// <summary>
		/// The empty prefixes make contract and indicator names translate without "Root.", for
		/// example ContractInfo.TickSize.
		/// </summary>
		public LibraryIndicatorTranslator(IndicatorPrototype declaration) : base(new NameSolver[] {
			new ContractInfoNameSolver(""),
			new CustomIndicatorNameSolver(""),
			new ParameterNameSolver(declaration.Parameters), 
			new SeriesNameSolver(declaration.Series),
			new FunctionNameSolver(),
			new FilteredFunctionNameSolver(typeof(MathEL)) }) { }

		public override object Root
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		protected override bool ColonPermitted
		{
			get { return false; }
		}
	}
}
