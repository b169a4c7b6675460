/*
 * Maps contract-information names, ignoring case, to ContractInfo members under an optional
 * prefix. A fixed word list supplies the canonical spelling first. Any other name falls back to a
 * public instance property of GeneralContractInfo matched ignoring case, and a name that matches
 * neither is not known.
 */
using BRIRETO.Clients.Charts.Expressions;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Utils;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace BRIRETO.Clients.Charts.Custom.Utils.NameSolvers
{
	class ContractInfoNameSolver : NameSolver
	{
		/// <summary>
		/// Without an argument the prefix is "Root."; the field initialiser is always overwritten
		/// by the constructor.
		/// </summary>
		public ContractInfoNameSolver()
			: this("Root.") { }

		private readonly string RootPrefix = "";
		private readonly string[] words = new[] { "TickSize", "DPP", "PriceScale", "PointValue", "MinMove", "AskPrice", "BidPrice", "LastPrice", "PrevClose" };

		public ContractInfoNameSolver(string RootPrefix)
		{
			this.RootPrefix = RootPrefix;
		}

		public string Translate(string name, NameType nameType)
		{
			// With the default prefix, "ticksize" becomes "Root.ContractInfo.TickSize". An unknown
			// name yields text ending in "ContractInfo.", so KnownName should be checked first.
			return RootPrefix + "ContractInfo." + UnifiedName(name);
		}

		private string UnifiedName(string name)
		{
			name = name.ToUpper();
			foreach (string word in words)
			{
				if (word.ToUpper() == name)
					return word;
			}

			var propertyInfo = typeof(GeneralContractInfo).GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);

			return propertyInfo != null ? propertyInfo.Name : null;
		}

		public bool KnownName(string name, NameType nameType)
		{
			// Only names of type Known are claimed.
			return nameType == NameType.Known && UnifiedName(name) != null;
		}

		public void Flush(FlushScope scope, TextWriter writer) { }

		public IEnumerable<ExpressionName> Names
		{
			get
			{
				// Names lists only GeneralContractInfo properties whose exact spelling appears in
				// the word list. Other properties are not listed, although KnownName still accepts
				// them.
				foreach (PropertyInfo pi in typeof(GeneralContractInfo).GetProperties())
				{
					if (System.Array.IndexOf(words, pi.Name) > -1)
						yield return new ExpressionName(pi.Name);
				}
			}
		}


		public string Namespace
		{
			get { return "Contract Info"; }
		}

		public bool Functional
		{
			get { return false; }
		}

		public bool CaseSensitive
		{
			get { return false; }
		}
	}
}
