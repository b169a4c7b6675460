/*
 * The light C# reader behind the RichTextBox code editor: the scanner colours keywords, strings,
 * numbers, comments and #-lines; the parser leaves marks for the editor's completion lists —
 * usings, class/struct/interface declarations with their bases, each '{' and '}' with its nesting
 * level, and declared variables and parameters ("Type name" followed by '=', ';', ',', ')' or
 * "in"). Positions are 1-based lines and 0-based columns, as the editor compares them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace BRIRETO.Clients.Charts.Custom.IDE.Parser
{
    internal class Mark
    {
        public readonly int line;
        public readonly int col;

        protected Mark(int line, int col)
        {
            this.line = line;
            this.col = col;
        }
    }

    internal class Scope : Mark
    {
        public readonly bool open;
        public readonly int level;

        public Scope(int line, int col, bool open, int level) : base(line, col)
        {
            this.open = open;
            this.level = level;
        }
    }

    internal class Var : Mark
    {
        public readonly string name;
        public readonly string type;

        public Var(int line, int col, string type, string name) : base(line, col)
        {
            this.type = type;
            this.name = name;
        }
    }

    internal class Class : Mark
    {
        public readonly string name;
        public readonly List<string> classbases;

        public Class(int line, int col, string name, List<string> classbases) : base(line, col)
        {
            this.name = name;
            this.classbases = classbases;
        }

        /// <summary>Splits a list of type names at its top-level commas ("int, List&lt;int&gt;").</summary>
        public static string[] Split(string names)
        {
            var result = new List<string>();
            int depth = 0, start = 0;
            for (int i = 0; i < names.Length; i++)
            {
                if (names[i] == '<') depth++;
                else if (names[i] == '>') depth--;
                else if (names[i] == ',' && depth == 0)
                {
                    result.Add(names.Substring(start, i - start).Trim());
                    start = i + 1;
                }
            }
            result.Add(names.Substring(start).Trim());
            return result.Where(n => n.Length > 0).ToArray();
        }
    }

    internal class Using : Mark
    {
        public readonly string name;

        public Using(int line, int col, string name) : base(line, col)
        {
            this.name = name;
        }
    }

    internal class Scanner
    {
        internal enum Kind { EOF, Ident, Keyword, Number, String, Symbol }

        internal class Token
        {
            public Kind kind;
            public string val;
            public int line, col;
        }

        public static readonly HashSet<string> Keywords = new HashSet<string>
        {
            "abstract", "as", "base", "bool", "break", "byte", "case", "catch", "char", "checked", "class", "const",
            "continue", "decimal", "default", "delegate", "do", "double", "else", "enum", "event", "explicit", "extern",
            "false", "finally", "fixed", "float", "for", "foreach", "get", "goto", "if", "implicit", "in", "int",
            "interface", "internal", "is", "lock", "long", "namespace", "new", "null", "object", "operator", "out",
            "override", "params", "partial", "private", "protected", "public", "readonly", "ref", "return", "sbyte",
            "sealed", "set", "short", "sizeof", "stackalloc", "static", "string", "struct", "switch", "this", "throw",
            "true", "try", "typeof", "uint", "ulong", "unchecked", "unsafe", "ushort", "using", "var", "virtual",
            "void", "volatile", "while"
        };

        private readonly string _text;
        private int _pos, _line = 1, _col;

        public List<Colorer> Colorers = new List<Colorer>();

        public Scanner(Stream stream)
        {
            _text = new StreamReader(stream, Encoding.UTF8, true).ReadToEnd();
        }

        private char Ch(int ahead = 0) => _pos + ahead < _text.Length ? _text[_pos + ahead] : '\0';

        private void Next()
        {
            if (Ch() == '\n') { _line++; _col = 0; }
            else _col++;
            _pos++;
        }

        private void Color(int line, int col, int length, Coloring coloring) => Colorers.Add(new Colorer(line, col + 1, length, coloring));

        public Token Scan()
        {
            while (true)
            {
                while (_pos < _text.Length && char.IsWhiteSpace(Ch())) Next();
                int line = _line, col = _col, start = _pos;
                if (Ch() == '/' && Ch(1) == '/' || Ch() == '#' && IsLineStart())
                {
                    var coloring = Ch() == '#' ? Coloring.Pragma : Coloring.Comment;
                    while (_pos < _text.Length && Ch() != '\n' && Ch() != '\r') Next();
                    Color(line, col, _pos - start, coloring);
                    continue;
                }
                if (Ch() == '/' && Ch(1) == '*')
                {
                    Next(); Next();
                    while (_pos < _text.Length && !(Ch() == '*' && Ch(1) == '/'))
                    {
                        if (Ch() == '\n')
                        {
                            Color(line, col, _pos - start, Coloring.Comment);
                            Next();
                            line = _line; col = _col; start = _pos;
                            continue;
                        }
                        Next();
                    }
                    if (_pos < _text.Length) { Next(); Next(); }
                    Color(line, col, _pos - start, Coloring.Comment);
                    continue;
                }
                break;
            }

            var t = new Token { line = _line, col = _col };
            int begin = _pos;
            char c = Ch();
            if (_pos >= _text.Length) t.kind = Kind.EOF;
            else if (char.IsLetter(c) || c == '_' || c == '@')
            {
                while (char.IsLetterOrDigit(Ch()) || Ch() == '_' || Ch() == '@') Next();
                t.kind = Keywords.Contains(_text.Substring(begin, _pos - begin)) ? Kind.Keyword : Kind.Ident;
            }
            else if (char.IsDigit(c))
            {
                while (char.IsLetterOrDigit(Ch()) || Ch() == '.' && char.IsDigit(Ch(1))) Next();
                t.kind = Kind.Number;
            }
            else if (c == '"' || c == '\'' || c == '@' && Ch(1) == '"')
            {
                bool verbatim = c == '@';
                if (verbatim) Next();
                char quote = Ch();
                Next();
                while (_pos < _text.Length && Ch() != '\n')
                {
                    if (!verbatim && Ch() == '\\') { Next(); Next(); continue; }
                    if (Ch() == quote)
                    {
                        Next();
                        if (!(verbatim && Ch() == quote)) break;
                    }
                    Next();
                }
                t.kind = Kind.String;
            }
            else
            {
                Next();
                t.kind = Kind.Symbol;
            }
            t.val = _text.Substring(begin, _pos - begin);
            if (t.kind == Kind.Keyword) Color(t.line, t.col, t.val.Length, Coloring.Keyword);
            else if (t.kind == Kind.Number) Color(t.line, t.col, t.val.Length, Coloring.NumericalConst);
            else if (t.kind == Kind.String) Color(t.line, t.col, t.val.Length, Coloring.StringConst);
            return t;
        }

        private bool IsLineStart()
        {
            for (int i = _pos - 1; i >= 0 && _text[i] != '\n'; i--)
                if (!char.IsWhiteSpace(_text[i])) return false;
            return true;
        }
    }

    internal class Parser
    {
        private static readonly HashSet<string> TypeKeywords = new HashSet<string>
        {
            "bool", "byte", "char", "decimal", "double", "float", "int", "long", "object", "sbyte", "short", "string",
            "uint", "ulong", "ushort", "var"
        };

        private readonly Scanner _scanner;
        private readonly List<Scanner.Token> _tokens = new List<Scanner.Token>();

        public readonly List<Mark> Marks = new List<Mark>();
        public List<Colorer> Colorers = new List<Colorer>();

        public Parser(Scanner scanner)
        {
            _scanner = scanner;
        }

        public void Parse()
        {
            for (var t = _scanner.Scan(); t.kind != Scanner.Kind.EOF; t = _scanner.Scan())
                _tokens.Add(t);

            int level = 0;
            for (int i = 0; i < _tokens.Count; i++)
            {
                var t = _tokens[i];
                if (t.kind == Scanner.Kind.Symbol && t.val == "{")
                    Marks.Add(new Scope(t.line, t.col, true, ++level));
                else if (t.kind == Scanner.Kind.Symbol && t.val == "}")
                    Marks.Add(new Scope(t.line, t.col, false, level--));
                else if (t.kind == Scanner.Kind.Keyword && t.val == "using" && i + 1 < _tokens.Count && _tokens[i + 1].val != "(")
                {
                    var name = ReadDotted(i + 1, out var end);
                    if (end < _tokens.Count && _tokens[end].val == "=") name = ReadDotted(end + 1, out end);
                    Marks.Add(new Using(t.line, t.col, name));
                    i = end - 1;
                }
                else if (t.kind == Scanner.Kind.Keyword && (t.val == "class" || t.val == "struct" || t.val == "interface")
                         && i + 1 < _tokens.Count && _tokens[i + 1].kind == Scanner.Kind.Ident)
                {
                    var bases = new List<string>();
                    int j = i + 2;
                    if (j < _tokens.Count && _tokens[j].val == "<") j = SkipGeneric(j);
                    if (j < _tokens.Count && _tokens[j].val == ":")
                    {
                        var text = new StringBuilder();
                        for (j++; j < _tokens.Count && _tokens[j].val != "{" && _tokens[j].val != "where"; j++)
                            text.Append(_tokens[j].val);
                        bases.AddRange(Class.Split(text.ToString()));
                    }
                    Marks.Add(new Class(t.line, t.col, _tokens[i + 1].val, bases));
                }
                else if (IsTypeStart(t))
                {
                    int j = ReadType(i);
                    if (j > i && j < _tokens.Count - 1 && _tokens[j].kind == Scanner.Kind.Ident && IsDeclarationEnd(_tokens[j + 1]))
                    {
                        var type = string.Concat(_tokens.Skip(i).Take(j - i).Select(x => x.val));
                        if (type == "var" && _tokens[j + 1].val == "=" && j + 3 < _tokens.Count && _tokens[j + 2].val == "new")
                            type = ReadDotted(j + 3, out _);
                        Marks.Add(new Var(_tokens[j].line, _tokens[j].col, type, _tokens[j].val));
                        i = j;
                    }
                }
            }
            _scanner.Colorers.Sort((a, b) => a.line != b.line ? a.line.CompareTo(b.line) : a.col.CompareTo(b.col));
            if (!ReferenceEquals(Colorers, _scanner.Colorers))
                Colorers.AddRange(_scanner.Colorers);
        }

        private bool IsTypeStart(Scanner.Token t) => t.kind == Scanner.Kind.Ident || t.kind == Scanner.Kind.Keyword && TypeKeywords.Contains(t.val);

        private static bool IsDeclarationEnd(Scanner.Token t) => t.val == "=" || t.val == ";" || t.val == "," || t.val == ")" || t.val == "in";

        /// <summary>Reads a type (dotted name, generic arguments, [] ranks) from i; returns the index after it.</summary>
        private int ReadType(int i)
        {
            int j = i + 1;
            while (j + 1 < _tokens.Count && _tokens[j].val == "." && _tokens[j + 1].kind == Scanner.Kind.Ident) j += 2;
            if (j < _tokens.Count && _tokens[j].val == "<") j = SkipGeneric(j);
            while (j + 1 < _tokens.Count && _tokens[j].val == "[" && (_tokens[j + 1].val == "]" || _tokens[j + 1].val == ","))
            {
                j++;
                while (j < _tokens.Count && _tokens[j].val != "]") j++;
                j++;
            }
            return j;
        }

        private int SkipGeneric(int j)
        {
            int depth = 0;
            for (; j < _tokens.Count; j++)
            {
                if (_tokens[j].val == "<") depth++;
                else if (_tokens[j].val == ">" && --depth == 0) return j + 1;
                else if (_tokens[j].val == ";" || _tokens[j].val == "{" || _tokens[j].val == "(") return j;
            }
            return j;
        }

        private string ReadDotted(int i, out int end)
        {
            var name = new StringBuilder();
            for (end = i; end < _tokens.Count && (_tokens[end].kind == Scanner.Kind.Ident || _tokens[end].kind == Scanner.Kind.Keyword || _tokens[end].val == "."); end++)
                name.Append(_tokens[end].val);
            return name.ToString();
        }
    }
}
