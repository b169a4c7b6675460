/*
 * Resolves names in custom indicator expressions to members of a root CustomIndicator. These are
 * the input series, the public methods and properties marked Accessible, and the built-in internal
 * indicators outside the "Custom Indicators" category. The static constructor fills the member and
 * formula tables once, keyed by upper-case names, and each instance records the formulas it
 * translates. Flush writes the Root field, its assignment and the using directives into the
 * generated code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRIRETO.Clients.Charts.Composition;
using BRIRETO.Clients.Charts.Expressions;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Custom.Utils.NameSolvers
{
	class CustomIndicatorNameSolver : NameSolver
	{
		/// <summary>
		/// The first member found under an upper-case name is kept, so overloads and case variants
		/// share one entry.
		/// </summary>
		private static readonly SortedList<string, System.Reflection.MemberInfo> _Members;
		private static readonly SortedList<string, TimeSeriesContext> _Formulas;

		/// <summary>
		/// Holds the formulas this instance has translated, each recorded once under its upper-case
		/// name.
		/// </summary>
		private readonly SortedList<string, TimeSeriesContext> _usedFormulas = new SortedList<string, TimeSeriesContext>();
		private readonly string _rootPrefix;

		public CustomIndicatorNameSolver()
			: this("Root.") { }

		public CustomIndicatorNameSolver(string rootPrefix)
		{
			_rootPrefix = rootPrefix;
		}

		static CustomIndicatorNameSolver()
		{
			_Members = new SortedList<string, System.Reflection.MemberInfo>();
			_Formulas = new SortedList<string, TimeSeriesContext>();

			// When two contexts share an upper-case short name, the first one listed wins.
			StaticAccess.GetTimeSeriesContexts.Get().Where(context => context.IsIndicator && context.IsInternal && context.Category != "Custom Indicators" && !_Formulas.ContainsKey(context.ShortName.ToUpper()))
				.ForEach(context => _Formulas.Add(context.ShortName.ToUpper(), context));

			Type customIndicatorType = typeof(CustomIndicator);
			foreach (System.Reflection.MethodInfo mi in customIndicatorType.GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
			{
				// Only members declared on CustomIndicator or CustomIndicatorInternal are exposed;
				// members inherited from other types are skipped.
				if (mi.DeclaringType == customIndicatorType || mi.DeclaringType == typeof(CustomIndicatorInternal))
				{
					if (mi.GetCustomAttributes(typeof(AccessibleAttribute), false).Length == 0)
						continue;

					string name = mi.Name.ToUpper();
					if (!_Members.ContainsKey(name))
						_Members.Add(name, mi);
				}

			}

			foreach (System.Reflection.PropertyInfo pi in customIndicatorType.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
			{
				if (pi.DeclaringType == customIndicatorType || pi.DeclaringType == typeof(CustomIndicatorInternal))
				{
					if (pi.GetCustomAttributes(typeof(AccessibleAttribute), false).Length == 0)
						continue;

					string name = pi.Name.ToUpper();
					if (!_Members.ContainsKey(name))
						_Members.Add(name, pi);
				}
			}
		}

		public IEnumerable<ExpressionName> Names
		{
            get
            {
                return new ExpressionName("Input", "Input series").Yield()
                    .Concat(_Members.Values.Select(mi => new ExpressionName(mi.Name)))
                    .Concat(_Formulas.Select(pair => new ExpressionName(pair.Key, pair.Value.GetFormulaDescription())));
            }
		}


		public string Namespace
		{
			get { return "Indicators"; }
		}

		public bool Functional
		{
			get { return false; }
		}

		public bool CaseSensitive
		{
			get { return false; }
		}

		public string Translate(string name, NameType nameType)
		{
			name = name.ToUpper();

			if (name == "INPUT")
				return _rootPrefix + "InputData";

			// A matching member takes precedence over a formula with the same name.
			int memberIndex = _Members.IndexOfKey(name);
			if (memberIndex > -1)
				return _rootPrefix + _Members.Values[memberIndex].Name;

			if (!_Formulas.ContainsKey(name))
				return name;

			TimeSeriesContext tsc = _Formulas[name];
			if (!_usedFormulas.ContainsKey(name))
				_usedFormulas.Add(name, tsc);
			// The translated text is the prefix plus a name that a Tools helper derives from the
			// context's ShortName.
			return _rootPrefix + Tools.ObfuscatedFormula(tsc.ShortName);
		}

		public bool KnownName(string name, NameType nameType)
		{
			// The name type is ignored here, unlike in the other solvers.
			return _Members.ContainsKey(name.ToUpper()) || name.ToUpper() == "INPUT" || _Formulas.ContainsKey(name.ToUpper());
		}

		public void Flush(FlushScope scope, TextWriter writer)
		{
			// The constructor line writes "Root = root;", which relies on the generated
			// constructor having a parameter named root.
			if (scope == FlushScope.Class)
				writer.WriteLine("readonly {0} Root;", typeof(CustomIndicator).FullName);
			else if (scope == FlushScope.Constructor)
				writer.WriteLine("Root = root;");
			else if (scope == FlushScope.Namespace) {
				writer.WriteLine("using " + typeof(TimeSeriesBase).Namespace + ";");
				writer.WriteLine("using " + typeof(BRIRETO.Clients.Charts.TimeSeries.Indicators.AccelerationDecelerationOscillator).Namespace + ";");
			}
		}
	}
}
