/*
 * Resolves indicator parameter names inside formula expressions without regard to case, and writes
 * their declarations at class scope. Lookups scan the parameter sequence each time and the first
 * match wins.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using BRIRETO.Clients.Charts.Expressions;

namespace BRIRETO.Clients.Charts.Custom.Utils.NameSolvers
{
    internal class ParameterNameSolver : NameSolver
    {
        /// <summary>
        /// Stored as given and enumerated again on every lookup, Names call and Flush.
        /// </summary>
        private readonly IEnumerable<IndicatorPrototype.Parameter> _parameters;
        public ParameterNameSolver(IEnumerable<IndicatorPrototype.Parameter> parameters)
        {
            _parameters = parameters;
        }

        #region SubExpression
        /// <summary>
        /// Built lazily from the parameters on each enumeration.
        /// </summary>
        public IEnumerable<ExpressionName> Names => _parameters.Select(p => new ExpressionName(p.Name));
        public string Namespace => "Parameters";
        public bool Functional => false;
        public bool CaseSensitive => false;
        #endregion

        #region NameSolver
        /// <summary>
        /// Returns the parameter's declared spelling, e.g. "period" becomes "Period", or null when
        /// no parameter matches.
        /// </summary>
        public string Translate(string name, NameType nameType) => Find(name)?.Name;
        public bool KnownName(string name, NameType nameType) => Find(name) != null;
        public void Flush(FlushScope scope, TextWriter writer)
        {
            //global variables
            if (scope == FlushScope.Class)
            {
                // Each parameter writes its own declaration; no other scope writes anything.
                foreach (IndicatorPrototype.Parameter parameter in _parameters)
                    parameter.Generate(writer, false);
            }
        }

        #endregion
        /// <summary>
        /// Compares upper-cased names, so "PERIOD", "period" and "Period" all match the same
        /// parameter.
        /// </summary>
        private IndicatorPrototype.Parameter Find(string Name)
        {
            foreach (IndicatorPrototype.Parameter parameter in _parameters)
                if (parameter.Name.ToUpper() == Name.ToUpper())
                    return parameter;

            return null;
        }
    }
}
