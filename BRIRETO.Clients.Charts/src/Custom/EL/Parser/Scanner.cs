/*
 * Lexical part of the EasyLanguage front end, rebuilt from its callers (the AST, ParsedColorers and
 * the compiler): source positions (1-based line and column), tokens and the scanner. Identifiers
 * may start with '@' or '#' (#function, #indicator, #strategy) and hold '.' and '$' (at$,
 * System.Math.Abs); numbers are decimal with an optional exponent; strings are double-quoted with ""
 * for a quote; '#' with six hex digits is a colour; comments are { ... } and // to the line end.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace BRIRETO.Clients.Charts.Custom.EL.Parser
{
    internal struct SourceLocation
    {
        public static readonly SourceLocation None = new SourceLocation(0, 0);

        public readonly int Line;
        public readonly int Column;

        public SourceLocation(int line, int column)
        {
            Line = line;
            Column = column;
        }

        public bool IsValid => Line > 0 && Column > 0 && Line < int.MaxValue;

        public override string ToString() => $"({Line},{Column})";
    }

    internal class SourceSpan
    {
        public SourceLocation Start;
        public SourceLocation End;

        public SourceSpan(SourceLocation start, SourceLocation end)
        {
            Start = start;
            End = end;
        }
    }

    internal class Token
    {
        public int kind;    // token kind (Parser._XXX)
        public int pos;     // character offset in the source
        public int col;     // 1-based column
        public int line;    // 1-based line
        public string val;  // token text as written
        public Token next;

        public SourceLocation Start => new SourceLocation(line, col);
        public SourceLocation End => new SourceLocation(line, col + (val?.Length ?? 0));
    }

    internal class Scanner
    {
        public const int EOF = 0, Ident = 1, Number = 2, String = 3, Color = 4, Symbol = 5;

        private readonly string _text;
        private int _pos, _line = 1, _col = 1;

        /// <summary>Comments met so far (line, column, length), for colouring.</summary>
        public readonly List<int[]> Comments = new List<int[]>();

        public Scanner(Stream stream)
        {
            _text = stream == null ? string.Empty : new StreamReader(stream, Encoding.UTF8, true).ReadToEnd();
        }

        public Scanner(string text)
        {
            _text = text ?? string.Empty;
        }

        private char Ch(int ahead = 0) => _pos + ahead < _text.Length ? _text[_pos + ahead] : '\0';

        private void Next()
        {
            if (Ch() == '\n') { _line++; _col = 1; }
            else _col++;
            _pos++;
        }

        private void SkipBlanksAndComments()
        {
            while (_pos < _text.Length)
            {
                char c = Ch();
                if (char.IsWhiteSpace(c)) { Next(); continue; }
                if (c == '/' && Ch(1) == '/')
                {
                    int start = _pos, line = _line, col = _col;
                    while (_pos < _text.Length && Ch() != '\n') Next();
                    Comments.Add(new[] { line, col, _pos - start });
                    continue;
                }
                if (c == '{')
                {
                    int start = _pos, line = _line, col = _col;
                    while (_pos < _text.Length && Ch() != '}') Next();
                    if (_pos < _text.Length) Next();
                    Comments.Add(new[] { line, col, _pos - start });
                    continue;
                }
                break;
            }
        }

        private static bool IsIdentStart(char c) => char.IsLetter(c) || c == '_' || c == '@';

        private static bool IsHex(char c) => char.IsDigit(c) || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F');

        /// <summary>Reads the next token; kind is one of the constants above.</summary>
        public Token Scan()
        {
            SkipBlanksAndComments();
            var t = new Token { pos = _pos, line = _line, col = _col };
            int start = _pos;
            if (_pos >= _text.Length)
            {
                t.kind = EOF;
                t.val = string.Empty;
                return t;
            }

            char c = Ch();
            if (IsIdentStart(c) || (c == '#' && char.IsLetter(Ch(1)) && !IsColor()))
            {
                Next();
                while (char.IsLetterOrDigit(Ch()) || Ch() == '_' || Ch() == '$' || (Ch() == '.' && IsIdentStart(Ch(1))))
                    Next();
                t.kind = Ident;
            }
            else if (c == '#' && IsColor())
            {
                for (int i = 0; i < 7; i++) Next();
                t.kind = Color;
            }
            else if (char.IsDigit(c) || (c == '.' && char.IsDigit(Ch(1))))
            {
                while (char.IsDigit(Ch())) Next();
                if (Ch() == '.' && char.IsDigit(Ch(1)))
                {
                    Next();
                    while (char.IsDigit(Ch())) Next();
                }
                if ((Ch() == 'e' || Ch() == 'E') && (char.IsDigit(Ch(1)) || ((Ch(1) == '+' || Ch(1) == '-') && char.IsDigit(Ch(2)))))
                {
                    Next(); Next();
                    while (char.IsDigit(Ch())) Next();
                }
                t.kind = Number;
            }
            else if (c == '"')
            {
                Next();
                while (_pos < _text.Length)
                {
                    if (Ch() == '"')
                    {
                        Next();
                        if (Ch() != '"') break;
                    }
                    else if (Ch() == '\n') break;
                    Next();
                }
                t.kind = String;
            }
            else
            {
                Next();
                if ((c == '<' && (Ch() == '=' || Ch() == '>')) || (c == '>' && Ch() == '=') || (c == '!' && Ch() == '='))
                    Next();
                t.kind = Symbol;
            }
            t.val = _text.Substring(start, _pos - start);
            return t;
        }

        private bool IsColor()
        {
            for (int i = 1; i <= 6; i++)
                if (!IsHex(Ch(i))) return false;
            return !char.IsLetterOrDigit(Ch(7)) && Ch(7) != '_';
        }
    }
}
