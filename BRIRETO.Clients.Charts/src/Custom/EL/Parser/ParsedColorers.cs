/*
 * Collects syntax-coloring spans for EL source text: the Log methods append a Colorer holding
 * line, column, length and a Coloring category to the shared Colorers list. IsKeyword decides
 * whether an identifier counts as reserved by checking predefined variables, then data-stream
 * names, then a lazily built static keyword table. That table merges keyword fields reflected from
 * Parser with the compiler's common keywords.
 */
namespace BRIRETO.Clients.Charts.Custom.EL.Parser
{
    using System.Collections.Generic;
    using BRIRETO.Clients.Charts.Custom.IDE.Parser;
    using C = BRIRETO.Clients.Charts.Custom.EL.Compiler;
    using System.Reflection;
    using BRIRETO.Clients.Charts.Custom.EL.AST;

    internal class ParsedColorers
    {
        /// <summary>
        /// The span length is the token text length, so a keyword spans exactly its characters.
        /// </summary>
        public void LogKw(Token t) { Colorers.Add(new Colorer(t.line, t.col, t.val.Length, Coloring.Keyword)); }

        /// <summary>
        /// Spans are appended in call order and never sorted or deduplicated here.
        /// </summary>
        public List<Colorer> Colorers = new List<Colorer>();

        /// <summary>
        /// Comprobar si es una palabra reservada del parsing
        /// </summary>
        public bool IsKeyword(string ident)
        {
            C.TypeDef type;
            if (C.Symbols.LocalSymbolTable.PredefinedVariable(ident, out type))
                return true;
            if (OfDataExpression.IsDataStream(ident))
                return true;
            // Only this last check lowercases the identifier; the two checks before it get the
            // name as written.
            return Keywords.ContainsKey(ident.ToLower());
        }



        /// <summary>
        /// Built on first access to Keywords and then reused; its values are always null, so only
        /// the keys matter.
        /// </summary>
        static SortedList<string /*ToLower()*/, string /*not used*/ > _Keywords;

        /// <summary>
        /// Lista para identificación aproximada de keywords
        /// </summary>
        public static SortedList<string, string> Keywords
        {
            get
            {
                if (_Keywords == null)
                {
                    _Keywords = new SortedList<string, string>();
                    // Each static non-public field of Parser whose name starts with "_KW" adds one
                    // key: the name without that prefix, taken as written.
                    var fs = typeof(Parser).GetFields(BindingFlags.Static | BindingFlags.NonPublic);
                    foreach (var f in fs)
                    {
                        if (f.Name.StartsWith("_KW"))
                        {
                            string k = f.Name.Substring(3);
                            switch (k)
                            {
                                // For example, the field _KWfunction adds the key "#function".
                                case "function": k = "#" + k; break;
                                case "strategy": k = "#" + k; break;
                                case "indicator": k = "#" + k; break;
                                // The field _KWat adds the key "at$" instead of "at".
                                case "at": k = "at$"; break;
                            }
                            _Keywords.Add(k, null);
                        }
                    }

                    // Common keyword names are lowercased and added only when missing, so a name
                    // already added from Parser is not added twice.
                    foreach (var item in C.ELCompiler.CommonKeywords)
                    {
                        var low = item.Name.ToLower();
                        if (!_Keywords.ContainsKey(low))
                            _Keywords.Add(low, null);
                    }
                }
                return _Keywords;
            }
        }


        public void LogIdent(Token t) { Colorers.Add(new Colorer(t.line, t.col, t.val.Length, Coloring.Ident)); }
        public void LogStringConst(Token t) { Colorers.Add(new Colorer(t.line, t.col, t.val.Length, Coloring.StringConst)); }
        public void LogNumConst(Token t) { Colorers.Add(new Colorer(t.line, t.col, t.val.Length, Coloring.NumericalConst)); }
        public void LogComment(int line, int col, int len) { Colorers.Add(new Colorer(line, col, len, Coloring.Comment)); }


    }

}
