/*
 * Recognizes true and false written in any case as default-type names and translates them to the
 * lowercase literals. There are no declarations to write, so Flush does nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;

using BRIRETO.Clients.Charts.Expressions;

namespace BRIRETO.Clients.Charts.Custom.Utils.NameSolvers
{
    internal class TrueFalseNameSolver : NameSolver
    {
        #region NameSolver
        /// <summary>
        /// Lowercasing turns "TRUE" or "False" into the C# literals true and false.
        /// </summary>
        public string Translate(string name, NameType nameType) => name.ToLower();
        /// <summary>
        /// Names of any type other than Default are never claimed, so a function or other kind
        /// named True is left to other solvers.
        /// </summary>
        public bool KnownName(string name, NameType nameType)
        {
            if (nameType != NameType.Default)
                return false;

            name = name.ToLower();
            return name == "false" || name == "true";
        }
        public void Flush(FlushScope scope, TextWriter writer)
        {
        }
        #endregion
        #region SubExpression
        public IEnumerable<ExpressionName> Names
        {
            get
            {
                yield return new ExpressionName("false");
                yield return new ExpressionName("true");
            }
        }
        public string Namespace => "True/False";
        /// <summary>
        /// This solver reports itself as functional, unlike the parameter and series solvers.
        /// </summary>
        public bool Functional => true;
        public bool CaseSensitive => false;
        #endregion
    }
}
