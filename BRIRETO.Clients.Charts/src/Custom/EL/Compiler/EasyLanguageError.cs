/*
 * Collects and formats compiler diagnostics. EasyLanguageError builds its message by indexing
 * ErrorDescriptions with the ErrorCode's integer value and filling the placeholders from the
 * arguments. Its constructors also adapt parser errors and CodeDOM compiler errors.
 * EasyLanguageErrorCollection wraps a list, ignores warnings when it reports HasErrors, and can
 * stamp a unit's name and file onto that unit's errors.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using BRIRETO.Clients.Charts.Custom.EL.Parser;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;

namespace BRIRETO.Clients.Charts.Custom.EL.Compiler
{
    internal class EasyLanguageErrorCollection : IEnumerable<EasyLanguageError>
    {
        readonly List<EasyLanguageError> _errors = new List<EasyLanguageError>();

        public void Add(EasyLanguageError e)
        {
            _errors.Add(e);
        }

        public void AddRange(IEnumerable<EasyLanguageError> range)
        {
            _errors.AddRange(range);
        }

        /// <summary>
        /// The errors are added first and stamped afterwards. The same error objects stay in the
        /// unit's own collection, so they carry the stamps there too.
        /// </summary>
        internal void AddRange(CodeSmallUnit unit)
        {
            _errors.AddRange(unit.Errors);
            foreach (var err in unit.Errors)
            {
                err.UnitName = unit.NameEL;
                err.SourceFilename = unit.SourceFilename;
            }
        }

        public void Clear()
        {
            _errors.Clear();
        }

        public int Count
        {
            get { return _errors.Count; }
        }

        /// <summary>
        /// True only if some entry is not a warning. An empty collection, or one holding only
        /// warnings, gives false.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                return this.Any(e => !e.Warning);
            }
        }

        public IEnumerator<EasyLanguageError> GetEnumerator()
        {
            return _errors.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _errors.GetEnumerator();
        }

        /// <summary>
        /// Returns the internal list itself, so changes made through it change this collection.
        /// </summary>
        public IList ToList()
        {
            return _errors;
        }
    }

    internal class EasyLanguageError
    {
        #region ErrorDescriptions
        /// <summary>
        /// Indexed by (int)ErrorCode, so the order of entries must match the enum's declaration
        /// order. "Syntax error: {0}" appears at two positions, so codes at both indexes produce
        /// the same wording.
        /// </summary>
        public static string[] ErrorDescriptions = {
                                                       "Cannot cast a type from {0} to {1}",
                                                       "Variable '{0}' is already defined",
                                                       "Type is not defined: {0}",
                                                       "Declared type {1} of {0} differs from initial expression {2}",
                                                       "Unknown symbol: {0}",
                                                       "There is no access to array history: {0}",
                                                       "There is no access to history: {0}",
                                                       "Numeric expression expected: {0}",
                                                       "Logic expression expected: {0}",
                                                       "Name of data stream expected: {0}",
                                                       "Series expected: {0}",
                                                       "Array type expected: {0}",
                                                       "Array input is not allowed: {0}",
                                                       "Unexpected break clause",
                                                       "Unknown attribute: {0}",
                                                       "Misused attribute: {0}",
                                                       "Default switch case is already defined",
                                                       "C# translation error: {0}",
                                                       "Syntax error: {0}",
                                                       "Semantic error: {0}",
                                                       "Wrong function declaration: {0}",
                                                       "Function '{0}' is already defined in {1} at {2}",
                                                       "Wrong number of function arguments: {0}",
                                                       "Wrong symbol on left side: {0}",
                                                       "Variable is used, but not assigned: {0}",
                                                       "Simple string expected: {0}",
                                                       "Wrong string operation: {0}",
                                                       "Unsupported attribute: {0}",
                                                       "Incorrect plot statement: {0}",
                                                       "Plotting functions are not allowed: {0}",
                                                       "Trading functions are not allowed",
                                                       "TOTAL is not expected",
                                                       "CLOSE is expected",
                                                       "Order type is expected",
                                                       "Wrong 'by ref' argument: {0}",
                                                       "Cannot compile: {0}",
                                                       "SYSTEM ERROR: {0} at {1}",
                                                       "Incorrect plot style: {0}",
                                                       "No plot found",
                                                       "Unsupported initial expression of input: {0}",
                                                       "Syntax error: {0}",
                                                       "Unsupported: {0}",
                                                       "Indicator or strategy '{0}' is already defined in {1} at {2}",
                                                       "External type is not supported: {0}",
                                                       "Reserved word: {0}",
                                                       "Incorrect Debug attribute format: [{0}=\"{1}\"]",
                                                   };
        #endregion
        /// <summary>
        /// Warnings are excluded from HasErrors and do not trigger the CannotCompileUnit error.
        /// </summary>
        public readonly bool Warning;
        public readonly ErrorCode Code;
        public readonly SourceLocation Location;
        public readonly string Text;
        /// <summary>
        /// Filled in when errors are merged through
        /// EasyLanguageErrorCollection.AddRange(CodeSmallUnit).
        /// </summary>
        public string UnitName = string.Empty;
        public string SourceFilename { get; internal set; } = string.Empty;

        private EasyLanguageError()
        {
        }

        /// <summary>
        /// The parser's syntax flag selects SyntaxError, and otherwise SemanticError is used. A
        /// null message becomes an empty string, so the single placeholder is always filled.
        /// </summary>
        internal EasyLanguageError(Error e, string sourceFilename) : this(new SourceLocation(e.line, e.col), e.warning, (e.syntax ? ErrorCode.SyntaxError : ErrorCode.SemanticError), e.s ?? string.Empty)
        {
            SourceFilename = sourceFilename;
        }

        /// <summary>
        /// Every C# compiler message maps to InternalCompilerError. It keeps the compiler's line,
        /// column, warning flag and file name.
        /// </summary>
        internal EasyLanguageError(CompilerError e) : this(new SourceLocation(e.Line, e.Column), e.IsWarning, ErrorCode.InternalCompilerError, e.ErrorText)
        {
            SourceFilename = e.FileName;
        }

        /// <summary>
        /// Always creates a non-warning error.
        /// </summary>
        public EasyLanguageError(SourceLocation Location, ErrorCode code, params object[] args) : this(Location, false, code, args)
        {
        }

        /// <summary>
        /// args fill the description's placeholders in order. Fewer arguments than placeholders
        /// makes string.Format throw, and a code value past the array's end makes the lookup throw.
        /// </summary>
        public EasyLanguageError(SourceLocation Location, bool IsWarning, ErrorCode code, params object[] args)
        {
            Warning = IsWarning;
            this.Location = Location;
            this.Code = code;
            this.Text = string.Format(GetErrorDescription(code), args);
        }

        public override string ToString()
        {
            return string.Format("{0} at {1} line, {2} column", Text, Location.Line, Location.Column);
        }

        private string GetErrorDescription(ErrorCode code)
        {
            return ErrorDescriptions[(int)code];
        }
    }
}
