/*
 * A symbol table that resolves names to indicators taken from the available time-series contexts.
 * On first lookup it creates an ImportedFunction for the indicator and caches it. The context list
 * is fetched lazily on first access to ContextDictionary. It is then filtered to indicators
 * outside the "Custom Indicators" category, reduced to one entry per short name, and indexed by
 * that name. Lookup checks the base table first, then the cache, then the context dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Clients.Charts.Custom.EL.Compiler.Symbols
{
	class ImportedSymbolTable : SpecialSymbolTable
	{
		private readonly Lazy<IDictionary<string, TimeSeriesContext>> _lazyContextDictionary;
		private readonly IDictionary<string, ImportedFunction> _symbolHash = new Dictionary<string, ImportedFunction>();

		public ImportedSymbolTable(SymbolTableBase parentScope, IGetTimeSeriesContexts getTimeSeriesContexts)
			: base(parentScope, Scope.DotNET)
		{
			// Duplicates by short name are removed before ToDictionary, which would otherwise
			// throw on a repeated key.
			_lazyContextDictionary =
				new Lazy<IDictionary<string, TimeSeriesContext>>(
					() =>
					getTimeSeriesContexts.Get()
															 .Where(attribute => attribute.IsIndicator && attribute.Category != "Custom Indicators")
															 .Distinct((a, b) => a.ShortName == b.ShortName, a => a.ShortName.GetHashCode())
															 .ToDictionary(attribute => attribute.ShortName));
		}

		public IReadOnlyList<ImportedFunction> RegisteredSymbols
		{
			// Returns a new list, so later registrations do not change a list already handed out.
			get { return _symbolHash.Values.ToList(); }
		}

		public IDictionary<string, TimeSeriesContext> ContextDictionary
		{
			get { return _lazyContextDictionary.Value; }
		}

		public override Symbol LookupName(string name, bool andParent, bool skipFI)
		{
			// A name found in the base table wins over an indicator with the same name.
			return base.LookupName(name, andParent, skipFI)
				?? FindIndicator(name);
		}

		protected Symbol FindIndicator(string name)
		{
			// A cache hit returns the stored function. Otherwise a matching context is turned into
			// a function and cached. If neither exists, ValueUnsafe yields null.
			return FindInHash(name)
				.OrElse(() => ContextDictionary.Lookup(name).Map(AddToHash))
				.ValueUnsafe();
		}

		private Symbol AddToHash(TimeSeriesContext context)
		{
			var symbolFunctor = new ImportedFunction(context, context.ShortName, CompileTarget.Function);
			// The function is keyed by short name, so the next lookup of this name returns the
			// same instance.
			_symbolHash[context.ShortName] = symbolFunctor;
			return symbolFunctor;
		}

		private Option<Symbol> FindInHash(string name)
		{
			Option<ImportedFunction> maybe = _symbolHash.Lookup(name);
			return maybe.Map(symbol => (Symbol)symbol);
		}
	}
}
