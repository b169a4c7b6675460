/*
 * Represents a declaration of a function imported from an external library. The constructor strips
 * the surrounding quote characters from the library and function names. The symbol-lookup pass
 * registers the function in the symbol table. The type-adjustment pass reports errors for a void
 * or unsupported result type and for each void or unsupported parameter type. Generate yields no
 * CodeDom statements, so the declaration's only effect on compilation is its symbol-table entry,
 * and GetQuickInfoText supplies an HTML tooltip.
 */
using System.CodeDom;
using System.Collections.Generic;
using System.Text;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Parser;
using SourceSpan = BRIRETO.Clients.Charts.Custom.EL.Parser.SourceSpan;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    /// <summary>
    ///     Описывает инструкция объявления внешней функции
    /// </summary>
    internal class ExternalFuncStatement : Statement
    {
        public readonly string DLL;
        public readonly string FunctionName;
        public readonly ExternalType ResultType;
        public readonly List<ExternalType> Parameters;

        /// <summary>
        ///     Инициализирует инструкцию
        /// </summary>
        /// <param name="DLL">Имя библиотеки в кавычках</param>
        /// <param name="FunctionName">Имя функции в кавычках</param>
        /// <param name="ResultType">Тип результата</param>
        /// <param name="Parameters">Типы параметров</param>
        public ExternalFuncStatement(string DLL, string FunctionName, ExternalType ResultType, List<ExternalType> Parameters)
        {
            // Drops the first and last characters, the quotes, so "\"lib.dll\"" becomes "lib.dll";
            // the same applies to FunctionName, and each argument must be at least two characters
            // long.
            this.DLL = DLL.Substring(1, DLL.Length - 2);
            this.FunctionName = FunctionName.Substring(1, FunctionName.Length - 2);
            this.ResultType = ResultType;
            this.Parameters = Parameters;
        }

        /// <summary>
        /// Only ExternalType.Unknown is rejected and every other value, Void included, passes,
        /// which is why Walk tests Void on its own before calling this.
        /// </summary>
        private bool IsSupported(ExternalType et)
        {
            switch (et)
            {
                case ExternalType.Unknown:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Walk is called once per compile pass; only SymbolLooking and TypeAdjustment do any work
        /// for this statement.
        /// </summary>
        internal override void Walk(CompileContext context)
        {
            switch (context.CompilePass)
            {
                case CompilePass.SymbolLooking:
                    if (DLL == null)
                    {
                        // The break leaves the switch, so a missing library name also skips the
                        // function-name check and the registration below.
                        context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.MissedExpression, "external DLL name"));
                        break;
                    }

                    if (FunctionName == null)
                    {
                        context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.MissedExpression, "external function name"));
                        break;
                    }

                    // Adds the imported signature to the symbol table under the unquoted library
                    // and function names.
                    context.SymTable.AddExternalFunction(DLL, FunctionName, ResultType, Parameters);
                    break;

                case CompilePass.TypeAdjustment:
                    // A void result is reported as TypeIsNotDefined with the function name as its
                    // argument, not as an unsupported type; the else-if keeps it to one error per
                    // type.
                    if (ResultType == ExternalType.Void)
                    {
                        context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.TypeIsNotDefined, FunctionName));
                    }
                    else if (!IsSupported(ResultType))
                    {
                        context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.ExternalTypeIsNotSupported, ResultType));
                    }

                    // Each parameter is tested with the same rules as the result, so a signature
                    // with two Unknown parameters yields two ExternalTypeIsNotSupported errors.
                    foreach (ExternalType et in Parameters)
                    {
                        if (et == ExternalType.Void)
                        {
                            context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.TypeIsNotDefined, FunctionName));
                        }
                        else if (!IsSupported(et))
                        {
                            context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.ExternalTypeIsNotSupported, et));
                        }
                    }

                    break;

                case CompilePass.CastChecking:
                case CompilePass.ConstantOptimization:
                    break;
            }
        }

        /// <summary>
        /// An iterator containing only yield break, so callers get an empty sequence.
        /// </summary>
        internal override IEnumerable<CodeStatement> Generate(CodeDomGenerator g)
        {
            yield break;
        }

        /// <summary>
        /// Extends the base tooltip with the library and function names, both HTML-encoded before
        /// they are inserted into the markup.
        /// </summary>
        internal override string GetQuickInfoText(object param)
        {
            StringBuilder builder = new StringBuilder(base.GetQuickInfoText(param));
            builder.Append("<br />");
            builder.Append("Location: " + System.Net.WebUtility.HtmlEncode(DLL));
            builder.Append("<img src=\"resource:PublicMethod\" align=\"absbottom\"/> ");
            builder.Append("<span style=\"color: blue;\">function</span> ");
            builder.Append(string.Format("<span style=\"color: teal;\">{0}</span>", System.Net.WebUtility.HtmlEncode(FunctionName)));
            builder.Append("()");
            return builder.ToString();
        }
    }
}
