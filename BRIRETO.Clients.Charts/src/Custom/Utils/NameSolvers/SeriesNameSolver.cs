/*
 * Resolves indicator series names inside formula expressions, case-sensitively, against each
 * series definition's style name. A dotted member suffix is stripped for lookup and put back after
 * translation, and the series declarations are written at class scope along with their index.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRIRETO.Clients.Charts.Expressions;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Custom.Utils.NameSolvers
{
    /// <summary>
    /// Lookups run over the list in order and the first matching style name wins.
    /// </summary>
    internal class SeriesNameSolver : NameSolver
    {
        private readonly List<IndicatorPrototype.SeriesDef> _seriesDefs;
        public SeriesNameSolver(List<IndicatorPrototype.SeriesDef> seriesDefs)
        {
            _seriesDefs = seriesDefs;
        }
        #region NameSolver
        /// <summary>
        /// Translation does not check that the name is known; callers rely on KnownName for that.
        /// </summary>
        public string Translate(string name, NameType nameType)
        {
            var subExp = string.Empty;
            // Only the first dot splits the name, e.g. "Fast.Value" gives the base "Fast" and the
            // suffix ".Value".
            var idx = name.IndexOf (".");
            if (idx > -1)
            {
                subExp = name.Substring (idx);
                name = name.Substring (0, idx);
            }
            // The base name with "Series" appended goes through the Tools helper, and the dotted
            // suffix is added back unchanged.
            return Tools.ObfuscatedFormula(name + "Series") + subExp;
        }
        public bool KnownName(string name, NameType nameType) => Find(name) != null;
        /// <summary>
        /// Matches only the part before the first dot, and the match is exact and case-sensitive.
        /// </summary>
        private IndicatorPrototype.SeriesDef Find(string Name)
        {
            var idx = Name.IndexOf (".");
            if (idx > -1)
                Name = Name.Substring (0, idx);
            return _seriesDefs.FirstOrDefault(seriesDef => seriesDef.Style.Name == Name);
        }
        public bool CaseSensitive => true;
        /// <summary>
        /// Each definition is written with its list index and the "Root." prefix, so the list order
        /// sets the generated indices.
        /// </summary>
        public void Flush(FlushScope scope, TextWriter writer)
        {
            //global variables
            if (scope == FlushScope.Class)
                for (int n = 0; n < _seriesDefs.Count; n++)
                    _seriesDefs[n].Generate(writer, n, "Root.");
        }
        #endregion
        #region SubExpression
        /// <summary>
        /// Each name carries its series color for display.
        /// </summary>
        public IEnumerable<ExpressionName> Names => _seriesDefs.Select(s => new ExpressionName(s.Style.Name, s.Style.Properties.Color, null));
        public string Namespace => "Series";
        public bool Functional => false;
        #endregion
    }
}
