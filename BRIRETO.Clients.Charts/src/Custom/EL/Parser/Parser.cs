/*
 * The EasyLanguage parser, rebuilt as a recursive-descent parser from the AST classes it must
 * build, the compiler's passes and the errors they report. A file holds one unit named after the
 * file (its target from the extension) and any number of further units started by
 * "#function Name", "#indicator Name" or "#strategy Name". Statements: declarations (Inputs:,
 * Variables:, Arrays:, DefineDLLFunc:), assignments, procedure calls, begin..end, if..then..else,
 * for..to/downto, while, repeat..until, switch/case/default, break, [Attribute = value],
 * Print(...), PlotN[offset](value, "name", color, backcolor, width, style), PlotPaintBar(...),
 * PlotStyle(n, color, width) and trade orders (Buy, Sell, SellShort, BuyToCover, ExitLong,
 * ExitShort). Expression precedence, low to high: or; and; not; comparisons and crosses; + -; * /;
 * unary -; postfix [bars ago / index], "of dataN", "points". Syntax errors are collected with their
 * line and column; the parser then skips to the next ';' and goes on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.Charts.Custom.EL.AST;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.Custom.Strategy;

namespace BRIRETO.Clients.Charts.Custom.EL.Parser
{
    internal class Error
    {
        public int line, col;
        public string s;
        public bool warning, syntax;
    }

    internal class Errors : IEnumerable<Error>
    {
        private readonly List<Error> _list = new List<Error>();

        public int count => _list.Count;

        public void SynErr(int line, int col, string s) => _list.Add(new Error { line = line, col = col, s = s, syntax = true });

        public void SemErr(int line, int col, string s) => _list.Add(new Error { line = line, col = col, s = s });

        public void Warning(int line, int col, string s) => _list.Add(new Error { line = line, col = col, s = s, warning = true });

        public IEnumerator<Error> GetEnumerator() => _list.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _list.GetEnumerator();
    }

    internal class Parser
    {
        // Keyword token kinds; ParsedColorers lists them by these names (_KWat stands for "at$",
        // _KWfunction/_KWindicator/_KWstrategy for the '#' directives).
        const int _KWbegin = 100, _KWend = 101, _KWif = 102, _KWthen = 103, _KWelse = 104, _KWfor = 105, _KWto = 106,
            _KWdownto = 107, _KWwhile = 108, _KWdo = 109, _KWrepeat = 110, _KWuntil = 111, _KWswitch = 112, _KWcase = 113,
            _KWdefault = 114, _KWbreak = 115, _KWinput = 116, _KWinputs = 117, _KWvar = 118, _KWvars = 119,
            _KWvariable = 120, _KWvariables = 121, _KWarray = 122, _KWarrays = 123, _KWintrabarpersist = 124,
            _KWand = 125, _KWor = 126, _KWnot = 127, _KWtrue = 128, _KWfalse = 129, _KWcrosses = 130, _KWover = 131,
            _KWunder = 132, _KWabove = 133, _KWbelow = 134, _KWof = 135, _KWbuy = 136, _KWsell = 137,
            _KWsellshort = 138, _KWbuytocover = 139, _KWexitlong = 140, _KWexitshort = 141, _KWnext = 142,
            _KWthis = 143, _KWbar = 144, _KWmarket = 145, _KWstop = 146, _KWlimit = 147, _KWshares = 148,
            _KWcontracts = 149, _KWtotal = 150, _KWfrom = 151, _KWentry = 152, _KWat = 153, _KWon = 154,
            _KWprint = 155, _KWplotpaintbar = 156, _KWplotpb = 157, _KWplotstyle = 158, _KWdefinedllfunc = 159,
            _KWfunction = 160, _KWindicator = 161, _KWstrategy = 162;

        private static readonly Dictionary<string, int> KeywordKinds = typeof(Parser)
            .GetFields(BindingFlags.Static | BindingFlags.NonPublic)
            .Where(f => f.Name.StartsWith("_KW"))
            .ToDictionary(f => KeywordText(f.Name.Substring(3)), f => (int)f.GetValue(null));

        private static readonly HashSet<string> ColorNames = new HashSet<string>(
            Enum.GetValues(typeof(KnownColor)).Cast<KnownColor>()
                .Where(k => !Color.FromKnownColor(k).IsSystemColor)
                .Select(k => k.ToString().ToLowerInvariant()));

        private static string KeywordText(string name)
        {
            switch (name)
            {
                case "function":
                case "strategy":
                case "indicator":
                    return "#" + name;
                case "at":
                    return "at$";
                default:
                    return name;
            }
        }

        public Scanner scanner;
        public readonly Errors errors = new Errors();
        public readonly List<CodeSmallUnit> Units = new List<CodeSmallUnit>();
        public readonly ParsedColorers colorer = new ParsedColorers();

        private readonly List<Token> _tokens = new List<Token>();
        private int _index;
        private Token t, la;
        private CodeSmallUnit _unit;
        private readonly string _name;
        private readonly CompileTarget _target;

        private sealed class SyntaxAbort : Exception { }

        public Parser(Scanner scanner, string name, CompileTarget target)
        {
            this.scanner = scanner;
            _name = name;
            _target = target;
        }

        public static Parser CreateParser(Stream stream, string name, CompileTarget target)
            => new Parser(new Scanner(stream), name, target);

        public void Parse()
        {
            _tokens.Clear();
            for (var tok = scanner.Scan(); ; tok = scanner.Scan())
            {
                if (tok.kind == Scanner.Ident && KeywordKinds.TryGetValue(tok.val.ToLowerInvariant(), out var kw))
                    tok.kind = kw;
                if (_tokens.Count > 0) _tokens[_tokens.Count - 1].next = tok;
                _tokens.Add(tok);
                if (tok.kind == Scanner.EOF) break;
            }
            _index = 0;
            la = _tokens[0];
            t = new Token { line = 1, col = 1, val = string.Empty };

            _unit = AddUnit(_name, _target, new SourceLocation(1, 1));
            while (la.kind != Scanner.EOF)
            {
                if (la.kind == _KWfunction || la.kind == _KWindicator || la.kind == _KWstrategy)
                {
                    var directive = Get();
                    var target = directive.kind == _KWfunction ? CompileTarget.Function
                        : directive.kind == _KWindicator ? CompileTarget.Indicator : CompileTarget.Strategy;
                    if (la.kind != Scanner.Ident)
                    {
                        SynErr("unit name expected");
                        continue;
                    }
                    var name = Get();
                    _unit = AddUnit(name.val, target, directive.Start);
                    continue;
                }
                var list = new List<Statement>();
                ParseStatementInto(list, false);
                foreach (var s in list)
                {
                    _unit.Statement.Add(s);
                    _unit.Statement.AdjustSpan(s);
                }
            }

            foreach (var c in scanner.Comments)
                colorer.LogComment(c[0], c[1], c[2]);
            colorer.Colorers.Sort((a, b) => a.line != b.line ? a.line.CompareTo(b.line) : a.col.CompareTo(b.col));
        }

        private CodeSmallUnit AddUnit(string name, CompileTarget target, SourceLocation start)
        {
            var unit = new CodeSmallUnit(name, target, start);
            Units.Add(unit);
            return unit;
        }

        #region tokens

        private Token Get()
        {
            t = la;
            if (_index < _tokens.Count - 1) _index++;
            la = _tokens[_index];
            if (t.kind >= _KWbegin) colorer.LogKw(t);
            else if (t.kind == Scanner.Ident)
            {
                if (colorer.IsKeyword(t.val)) colorer.LogKw(t);
                else colorer.LogIdent(t);
            }
            else if (t.kind == Scanner.Number) colorer.LogNumConst(t);
            else if (t.kind == Scanner.String || t.kind == Scanner.Color) colorer.LogStringConst(t);
            return t;
        }

        private Token Peek(int ahead) => _tokens[Math.Min(_index + ahead, _tokens.Count - 1)];

        private bool IsSym(string s) => la.kind == Scanner.Symbol && la.val == s;

        private static bool IsSym(Token tok, string s) => tok.kind == Scanner.Symbol && tok.val == s;

        private bool Accept(int kind)
        {
            if (la.kind != kind) return false;
            Get();
            return true;
        }

        private bool AcceptSym(string s)
        {
            if (!IsSym(s)) return false;
            Get();
            return true;
        }

        private void Expect(int kind, string what)
        {
            if (!Accept(kind)) Fail($"'{what}' expected");
        }

        private void ExpectSym(string s)
        {
            if (!AcceptSym(s)) Fail($"'{s}' expected");
        }

        private Token ExpectIdent(string what)
        {
            if (la.kind != Scanner.Ident) Fail(what + " expected");
            return Get();
        }

        private void SynErr(string msg) => errors.SynErr(la.line, la.col, msg);

        private void Fail(string msg)
        {
            SynErr(la.kind == Scanner.EOF ? msg + " (end of text)" : $"{msg}, found '{la.val}'");
            throw new SyntaxAbort();
        }

        private SourceSpan SpanFrom(Token start) => new SourceSpan(start.Start, t.End);

        #endregion

        #region statements

        /// <summary>Parses one statement (declarations may give several) into list.</summary>
        private void ParseStatementInto(List<Statement> list, bool nested)
        {
            var start = la;
            var count = list.Count;
            try
            {
                ParseStatementCore(list, nested);
            }
            catch (SyntaxAbort)
            {
                list.RemoveRange(count, list.Count - count);
                if (la == start && la.kind != Scanner.EOF) Get();
                Recover();
                return;
            }
            for (var i = count; i < list.Count; i++)
            {
                var s = list[i];
                if (s != null && s.SourceSpan.Start.Line == 0)
                {
                    s.SourceSpan.Start = start.Start;
                    s.SourceSpan.End = t.End;
                }
            }
        }

        private void Recover()
        {
            while (la.kind != Scanner.EOF && !IsSym(";") && la.kind != _KWend
                   && la.kind != _KWfunction && la.kind != _KWindicator && la.kind != _KWstrategy)
                Get();
            AcceptSym(";");
        }

        private Statement ParseSingleStatement()
        {
            var list = new List<Statement>();
            ParseStatementInto(list, true);
            if (list.Count == 1) return list[0];
            var group = new GroupStatement();
            list.ForEach(group.Add);
            return group;
        }

        private void EndOfStatement()
        {
            if (AcceptSym(";")) return;
            if (la.kind == _KWelse || la.kind == _KWend || la.kind == _KWuntil || la.kind == Scanner.EOF) return;
            Fail("';' expected");
        }

        private void ParseStatementCore(List<Statement> list, bool nested)
        {
            switch (la.kind)
            {
                case _KWinput:
                case _KWinputs:
                    Get();
                    ExpectSym(":");
                    do list.Add(ParseInput()); while (AcceptSym(","));
                    EndOfStatement();
                    return;
                case _KWvar:
                case _KWvars:
                case _KWvariable:
                case _KWvariables:
                    Get();
                    ExpectSym(":");
                    do list.Add(ParseVariable(false)); while (AcceptSym(","));
                    EndOfStatement();
                    return;
                case _KWarray:
                case _KWarrays:
                    Get();
                    ExpectSym(":");
                    do list.Add(ParseVariable(true)); while (AcceptSym(","));
                    EndOfStatement();
                    return;
                case _KWbegin:
                    list.Add(ParseBlock());
                    return;
                case _KWif:
                    list.Add(ParseIf());
                    return;
                case _KWfor:
                    list.Add(ParseFor());
                    return;
                case _KWwhile:
                {
                    Get();
                    var cond = ParseExpression();
                    Accept(_KWdo);
                    list.Add(new WhileStatement(cond, ParseSingleStatement()));
                    return;
                }
                case _KWrepeat:
                {
                    Get();
                    var subs = new List<Statement>();
                    while (la.kind != _KWuntil && la.kind != Scanner.EOF)
                        ParseStatementInto(subs, true);
                    Expect(_KWuntil, "until");
                    var cond = ParseExpression();
                    EndOfStatement();
                    list.Add(new RepeatUntilStatement(cond, subs));
                    return;
                }
                case _KWswitch:
                    list.Add(ParseSwitch());
                    return;
                case _KWbreak:
                    Get();
                    EndOfStatement();
                    list.Add(new BreakStatement());
                    return;
                case _KWdefinedllfunc:
                    list.Add(ParseDllFunc());
                    return;
                case _KWprint:
                    list.Add(ParsePrint());
                    return;
                case _KWplotpaintbar:
                case _KWplotpb:
                    list.Add(ParsePaintBar());
                    return;
                case _KWplotstyle:
                {
                    Get();
                    ExpectSym("(");
                    var no = ParseExpression();
                    Expression color = null, width = null;
                    if (AcceptSym(",")) color = ParseOptionalArgument();
                    if (AcceptSym(",")) width = ParseOptionalArgument();
                    ExpectSym(")");
                    EndOfStatement();
                    list.Add(new PlotStyleStatement(no, color, width));
                    return;
                }
                case _KWbuy:
                case _KWsell:
                case _KWsellshort:
                case _KWbuytocover:
                case _KWexitlong:
                case _KWexitshort:
                    list.Add(ParseTrade());
                    return;
                case _KWelse:
                    Fail("statement expected");
                    return;
            }

            if (IsSym(";"))
            {
                Get();
                return;
            }
            if (IsSym("["))
            {
                list.Add(ParseAttribute());
                return;
            }
            if (la.kind == Scanner.Ident && Plotters.IsPlotter(la.val.ToLowerInvariant(), out var plotNo)
                && (IsSym(Peek(1), "(") || IsSym(Peek(1), "[") && IsPlotWithOffset()))
            {
                list.Add(ParsePlot(plotNo));
                return;
            }
            if (la.kind != Scanner.Ident && !IsSym("("))
                Fail("statement expected");

            var expr = ParsePostfix();
            if (AcceptSym("="))
            {
                var value = ParseExpression();
                EndOfStatement();
                list.Add(new AssignmentStatement(expr, value));
                return;
            }
            EndOfStatement();
            list.Add(new ProcedureCallStatement(expr));
        }

        /// <summary>PlotN[offset](...) against PlotN[ago] = ... : an offset plot has '(' after ']'.</summary>
        private bool IsPlotWithOffset()
        {
            int depth = 0;
            for (int i = 1; ; i++)
            {
                var tok = Peek(i);
                if (tok.kind == Scanner.EOF) return false;
                if (IsSym(tok, "[")) depth++;
                else if (IsSym(tok, "]") && --depth == 0) return IsSym(Peek(i + 1), "(");
            }
        }

        private BeginEndStatement ParseBlock()
        {
            var start = Get();
            var block = new BeginEndStatement();
            while (la.kind != _KWend && la.kind != Scanner.EOF)
            {
                var subs = new List<Statement>();
                ParseStatementInto(subs, true);
                subs.ForEach(block.Add);
            }
            Expect(_KWend, "end");
            block.SourceSpan.Start = start.Start;
            block.SourceSpan.End = t.End;
            if (la.kind != _KWelse) AcceptSym(";");
            return block;
        }

        private Statement ParseIf()
        {
            Get();
            var cond = ParseExpression();
            Expect(_KWthen, "then");
            var trueStat = ParseSingleStatement();
            Statement falseStat = null;
            if (Accept(_KWelse))
                falseStat = ParseSingleStatement();
            return new IfStatement(cond, trueStat, falseStat);
        }

        private Statement ParseFor()
        {
            Get();
            var nameTok = ExpectIdent("FOR variable");
            var name = new IdentifierExpression(new SourceSpan(nameTok.Start, nameTok.End), nameTok.val);
            ExpectSym("=");
            var initial = ParseExpression();
            bool downto;
            if (Accept(_KWto)) downto = false;
            else if (Accept(_KWdownto)) downto = true;
            else
            {
                Fail("'to' or 'downto' expected");
                return null;
            }
            var final = ParseExpression();
            Accept(_KWdo);
            return new ForStatement(name, initial, final, downto, ParseSingleStatement());
        }

        private Statement ParseSwitch()
        {
            Get();
            ExpectSym("(");
            var switchStatement = new SwitchStatement(ParseExpression());
            ExpectSym(")");
            Expect(_KWbegin, "begin");
            while (la.kind != _KWend && la.kind != Scanner.EOF)
            {
                var caseStart = la;
                GroupStatement clause;
                if (Accept(_KWdefault))
                {
                    clause = new SwitchDefaultCaseStatement();
                }
                else
                {
                    Expect(_KWcase, "case");
                    var conditions = new List<SwitchCaseCondition>();
                    do conditions.Add(ParseCaseCondition(switchStatement)); while (AcceptSym(","));
                    clause = new SwitchCaseStatement(conditions);
                }
                ExpectSym(":");
                while (la.kind != _KWcase && la.kind != _KWdefault && la.kind != _KWend && la.kind != Scanner.EOF)
                {
                    var subs = new List<Statement>();
                    ParseStatementInto(subs, true);
                    subs.ForEach(clause.Add);
                }
                clause.SourceSpan.Start = caseStart.Start;
                clause.SourceSpan.End = t.End;
                switchStatement.Add(clause);
            }
            Expect(_KWend, "end");
            AcceptSym(";");
            return switchStatement;
        }

        private SwitchCaseCondition ParseCaseCondition(SwitchStatement parent)
        {
            var start = la;
            var op = RelationalOperation();
            if (op.HasValue)
            {
                Get();
                var right = ParseAdditive();
                return new SwitchCaseCondition(parent, new BinaryExpression(SpanFrom(start), op.Value, null, right), null);
            }
            var expr = ParseAdditive();
            Expression to = null;
            if (Accept(_KWto)) to = ParseAdditive();
            return new SwitchCaseCondition(parent, expr, to);
        }

        private Statement ParseAttribute()
        {
            Get();
            var name = ExpectIdent("attribute name").val;
            ExpectSym("=");
            object value;
            if (Accept(_KWtrue)) value = true;
            else if (Accept(_KWfalse)) value = false;
            else if (la.kind == Scanner.String) value = Node.StripQuotes(Get().val);
            else if (la.kind == Scanner.Number) value = BRIRETO.Clients.Charts.Utils.Tools.ToInvariantDouble(Get().val);
            else value = ExpectIdent("attribute value").val;
            ExpectSym("]");
            AcceptSym(";");
            return new AttributeStatement(name, value);
        }

        private Statement ParseDllFunc()
        {
            Get();
            ExpectSym(":");
            if (la.kind != Scanner.String) Fail("DLL name expected");
            var dll = Get().val;
            ExpectSym(",");
            var result = ParseExternalType();
            ExpectSym(",");
            if (la.kind != Scanner.String) Fail("function name expected");
            var function = Get().val;
            var parameters = new List<ExternalType>();
            while (AcceptSym(","))
                parameters.Add(ParseExternalType());
            EndOfStatement();
            return new ExternalFuncStatement(dll, function, result, parameters);
        }

        private ExternalType ParseExternalType()
        {
            var tok = ExpectIdent("type");
            return Enum.TryParse(tok.val, true, out ExternalType type) ? type : ExternalType.Unknown;
        }

        private Statement ParsePrint()
        {
            Get();
            var print = new PrintStatement();
            ExpectSym("(");
            if (!IsSym(")"))
            {
                do
                {
                    var expr = ParseExpression();
                    int format = -1;
                    if (AcceptSym(":"))
                    {
                        format = ParseFormatNumber();
                        if (AcceptSym(":")) format = ParseFormatNumber();
                    }
                    print.Add(expr, format);
                } while (AcceptSym(","));
            }
            ExpectSym(")");
            EndOfStatement();
            return print;
        }

        private int ParseFormatNumber()
        {
            if (la.kind != Scanner.Number) Fail("format number expected");
            return (int)BRIRETO.Clients.Charts.Utils.Tools.ToInvariantDouble(Get().val);
        }

        /// <summary>An argument that may be left out (",,") or given as Default.</summary>
        private Expression ParseOptionalArgument()
        {
            if (IsSym(",") || IsSym(")")) return null;
            if (Accept(_KWdefault)) return null;
            return ParseExpression();
        }

        private Statement ParsePlot(int plotNo)
        {
            Get();
            Expression offset = null;
            if (AcceptSym("["))
            {
                offset = ParseExpression();
                ExpectSym("]");
            }
            ExpectSym("(");
            var value = ParseExpression();
            string name = "Plot" + plotNo;
            Expression color = null, width = null;
            IdentifierExpression style = null;
            if (AcceptSym(","))
            {
                var nameExpr = ParseOptionalArgument();
                if (nameExpr is StringConstExpression stringName) name = stringName.Value;
                else if (nameExpr != null) Fail("plot name expected");
                if (AcceptSym(",")) color = ParseOptionalArgument();
                if (AcceptSym(",")) ParseOptionalArgument();
                if (AcceptSym(",")) width = ParseOptionalArgument();
                if (AcceptSym(","))
                {
                    var tok = ExpectIdent("plot style");
                    style = new IdentifierExpression(new SourceSpan(tok.Start, tok.End), tok.val);
                }
            }
            ExpectSym(")");
            EndOfStatement();
            return new PlotStatement(plotNo, name, value, color, width, offset, style);
        }

        private Statement ParsePaintBar()
        {
            Get();
            ExpectSym("(");
            var args = new List<Expression>();
            if (!IsSym(")"))
                do args.Add(ParseOptionalArgument()); while (AcceptSym(","));
            ExpectSym(")");
            EndOfStatement();
            var nameIndex = args.FindIndex(a => a is StringConstExpression);
            var name = nameIndex < 0 ? "PaintBar" : ((StringConstExpression)args[nameIndex]).Value;
            Expression color = nameIndex >= 0 && nameIndex + 1 < args.Count ? args[nameIndex + 1] : null;
            Expression width = nameIndex >= 0 && nameIndex + 3 < args.Count ? args[nameIndex + 3] : null;
            return new PlotPaintBarStatement(name, color, width);
        }

        private Statement ParseTrade()
        {
            var verb = Get();
            OrderSide side;
            bool exit;
            switch (verb.kind)
            {
                case _KWbuy: side = OrderSide.Buy; exit = false; break;
                case _KWsellshort: side = OrderSide.Sell; exit = false; break;
                case _KWbuytocover:
                case _KWexitshort: side = OrderSide.Buy; exit = true; break;
                default: side = OrderSide.Sell; exit = true; break;
            }

            string orderName = string.Empty, entryName = string.Empty;
            if (IsSym("(") && Peek(1).kind == Scanner.String)
            {
                Get();
                orderName = Get().val;
                ExpectSym(")");
            }
            if (Accept(_KWfrom))
            {
                Expect(_KWentry, "entry");
                ExpectSym("(");
                if (la.kind != Scanner.String) Fail("entry name expected");
                entryName = Get().val;
                ExpectSym(")");
            }

            Expression qty = null;
            bool total = false;
            if (la.kind != _KWnext && la.kind != _KWthis && la.kind != _KWat && la.kind != _KWtotal
                && !IsAt() && !IsSym(";") && la.kind != Scanner.EOF)
            {
                qty = ParseExpression();
                if (!Accept(_KWshares)) Expect(_KWcontracts, "shares");
            }
            if (Accept(_KWtotal)) total = true;

            var orderType = OrderType.Market;
            var flags = SignalFlags.None;
            Expression price = null;
            if (Accept(_KWthis))
            {
                Expect(_KWbar, "bar");
                flags = SignalFlags.ThisBarOnClose;
                if (!Accept(_KWon) && IsAt()) Get();
                price = ParseExpression();
            }
            else
            {
                if (Accept(_KWnext)) Expect(_KWbar, "bar");
                if (Accept(_KWat)) flags = SignalFlags.AnchorOnEntry;
                else if (IsAt()) Get();
                if (!Accept(_KWmarket) && !IsSym(";") && la.kind != Scanner.EOF)
                {
                    if (la.kind == Scanner.Ident && la.val.Equals("open", StringComparison.OrdinalIgnoreCase) && IsSym(Peek(1), ";"))
                        Get();
                    else
                    {
                        price = ParseExpression();
                        if (Accept(_KWstop)) orderType = OrderType.Stop;
                        else if (Accept(_KWlimit)) orderType = OrderType.Limit;
                    }
                }
            }
            EndOfStatement();
            return new TradeActionStatement(side, orderType, orderName, exit, total, entryName, qty, price, flags);
        }

        private bool IsAt() => la.kind == Scanner.Ident && la.val.Equals("at", StringComparison.OrdinalIgnoreCase);

        private Statement ParseInput()
        {
            var precise = ParsePreciseType();
            var nameTok = ExpectIdent("input name");
            var name = new IdentifierExpression(new SourceSpan(nameTok.Start, nameTok.End), nameTok.val);
            var lenVars = new List<IdentifierExpression>();
            if (AcceptSym("["))
            {
                do
                {
                    var len = ExpectIdent("array length name");
                    lenVars.Add(new IdentifierExpression(new SourceSpan(len.Start, len.End), len.val));
                } while (AcceptSym(","));
                ExpectSym("]");
            }
            SimpleTypeNode type = null;
            Expression initial = null;
            if (AcceptSym("("))
            {
                TypeDef typeDef;
                if (la.kind == Scanner.Ident && IsSym(Peek(1), ")") && InputTypes.TryGetValue(la.val.ToLowerInvariant(), out typeDef))
                {
                    var tok = Get();
                    type = new SimpleTypeNode(new SourceSpan(tok.Start, tok.End), typeDef);
                }
                else initial = ParseExpression();
                ExpectSym(")");
            }
            return new InputDeclStatement(name, precise, type, initial, lenVars);
        }

        private Statement ParseVariable(bool array)
        {
            var start = la;
            var intrabarPersist = Accept(_KWintrabarpersist);
            var precise = ParsePreciseType();
            var nameTok = ExpectIdent(array ? "array name" : "variable name");
            var name = new IdentifierExpression(new SourceSpan(nameTok.Start, nameTok.End), nameTok.val);
            var dims = new List<Expression>();
            if (array)
            {
                ExpectSym("[");
                do dims.Add(ParseExpression()); while (AcceptSym(","));
                ExpectSym("]");
            }
            Expression initial = null;
            if (AcceptSym("("))
            {
                initial = ParseExpression();
                ExpectSym(")");
            }
            return array
                ? new ArrayDeclStatement(SpanFrom(start), name, precise, initial, dims, intrabarPersist)
                : new VarDeclStatement(name, precise, initial, intrabarPersist);
        }

        /// <summary>A leading type word (int, double, bool, string...) before a declared name.</summary>
        private SimpleTypeNode ParsePreciseType()
        {
            if (la.kind == Scanner.Ident && Peek(1).kind == Scanner.Ident && PreciseTypes.TryGetValue(la.val.ToLowerInvariant(), out var primitive))
            {
                var tok = Get();
                return new SimpleTypeNode(new SourceSpan(tok.Start, tok.End), new TypeDef(primitive, ComplexType.None, false, 0));
            }
            return null;
        }

        private static readonly Dictionary<string, PrimitiveType> PreciseTypes = new Dictionary<string, PrimitiveType>
        {
            { "int", PrimitiveType.Integer }, { "long", PrimitiveType.Integer }, { "double", PrimitiveType.Numeric },
            { "float", PrimitiveType.Numeric }, { "numeric", PrimitiveType.Numeric }, { "bool", PrimitiveType.Bool },
            { "truefalse", PrimitiveType.Bool }, { "string", PrimitiveType.String },
        };

        private static readonly Dictionary<string, TypeDef> InputTypes = CreateInputTypes();

        private static Dictionary<string, TypeDef> CreateInputTypes()
        {
            var types = new Dictionary<string, TypeDef>();
            foreach (var primitive in new[] { ("numeric", PrimitiveType.Numeric), ("truefalse", PrimitiveType.Bool), ("string", PrimitiveType.String) })
            {
                types[primitive.Item1] = new TypeDef(primitive.Item2, ComplexType.None, false, 0);
                types[primitive.Item1 + "simple"] = new TypeDef(primitive.Item2, ComplexType.Simple, false, 0);
                types[primitive.Item1 + "series"] = new TypeDef(primitive.Item2, ComplexType.Series, false, 0);
                types[primitive.Item1 + "ref"] = new TypeDef(primitive.Item2, ComplexType.None, true, 0);
                types[primitive.Item1 + "array"] = new TypeDef(primitive.Item2, ComplexType.Array, false, 1);
                types[primitive.Item1 + "arrayref"] = new TypeDef(primitive.Item2, ComplexType.Array, true, 1);
            }
            return types;
        }

        #endregion

        #region expressions

        private Expression ParseExpression()
        {
            var start = la;
            var left = ParseAnd();
            while (Accept(_KWor))
                left = new BinaryExpression(SpanFrom(start), BinaryOperation.BooleanOr, left, ParseAnd());
            return left;
        }

        private Expression ParseAnd()
        {
            var start = la;
            var left = ParseNot();
            while (Accept(_KWand))
                left = new BinaryExpression(SpanFrom(start), BinaryOperation.BooleanAnd, left, ParseNot());
            return left;
        }

        private Expression ParseNot()
        {
            var start = la;
            if (Accept(_KWnot))
            {
                var operand = ParseNot();
                return new BinaryExpression(SpanFrom(start), BinaryOperation.ValueEquality, operand, new BoolConstExpression(SpanFrom(start), false));
            }
            return ParseComparison();
        }

        private BinaryOperation? RelationalOperation()
        {
            if (la.kind != Scanner.Symbol) return null;
            switch (la.val)
            {
                case "=": return BinaryOperation.ValueEquality;
                case "<>":
                case "!=": return BinaryOperation.IdentityInequality;
                case "<": return BinaryOperation.LessThan;
                case "<=": return BinaryOperation.LessThanOrEqual;
                case ">": return BinaryOperation.GreaterThan;
                case ">=": return BinaryOperation.GreaterThanOrEqual;
                default: return null;
            }
        }

        private Expression ParseComparison()
        {
            var start = la;
            var left = ParseAdditive();
            while (true)
            {
                var op = RelationalOperation();
                if (op.HasValue)
                {
                    Get();
                    left = new BinaryExpression(SpanFrom(start), op.Value, left, ParseAdditive());
                }
                else if (Accept(_KWcrosses))
                {
                    BinaryOperation crosses;
                    if (Accept(_KWover) || Accept(_KWabove)) crosses = BinaryOperation.CrossesOver;
                    else if (Accept(_KWunder) || Accept(_KWbelow)) crosses = BinaryOperation.CrossesUnder;
                    else
                    {
                        Fail("'over' or 'under' expected");
                        return null;
                    }
                    left = new BinaryExpression(SpanFrom(start), crosses, left, ParseAdditive());
                }
                else return left;
            }
        }

        private Expression ParseAdditive()
        {
            var start = la;
            var left = ParseMultiplicative();
            while (IsSym("+") || IsSym("-"))
            {
                var op = Get().val == "+" ? BinaryOperation.Add : BinaryOperation.Subtract;
                left = new BinaryExpression(SpanFrom(start), op, left, ParseMultiplicative());
            }
            return left;
        }

        private Expression ParseMultiplicative()
        {
            var start = la;
            var left = ParseUnary();
            while (IsSym("*") || IsSym("/"))
            {
                var op = Get().val == "*" ? BinaryOperation.Multiply : BinaryOperation.Divide;
                left = new BinaryExpression(SpanFrom(start), op, left, ParseUnary());
            }
            return left;
        }

        private Expression ParseUnary()
        {
            var start = la;
            if (AcceptSym("-"))
            {
                if (la.kind == Scanner.Number && !IsSym(Peek(1), "["))
                {
                    var number = Get();
                    return ParsePostfixOf(new NumericConstExpression(SpanFrom(start), -BRIRETO.Clients.Charts.Utils.Tools.ToInvariantDouble(number.val)), start);
                }
                return new NegativeExpression(SpanFrom(start), ParseUnary());
            }
            if (AcceptSym("+")) return ParseUnary();
            return ParsePostfix();
        }

        private Expression ParsePostfix()
        {
            var start = la;
            return ParsePostfixOf(ParsePrimary(), start);
        }

        private Expression ParsePostfixOf(Expression expr, Token start)
        {
            while (true)
            {
                if (IsSym("["))
                {
                    Get();
                    var first = ParseExpression();
                    if (expr is IdentifierExpression)
                    {
                        var indexer = new IndexerExpression(SpanFrom(start), first);
                        while (AcceptSym(",")) indexer.AddAnother(ParseExpression());
                        ExpectSym("]");
                        expr = new IndexedExpression(SpanFrom(start), expr, indexer);
                    }
                    else
                    {
                        ExpectSym("]");
                        expr = new BarsAgoExpression(SpanFrom(start), expr, first);
                    }
                }
                else if (la.kind == _KWof || (la.kind == Scanner.Ident && OfDataExpression.IsDataStream(la.val)))
                {
                    Accept(_KWof);
                    var data = ExpectIdent("data stream");
                    if (data.val.Equals("data", StringComparison.OrdinalIgnoreCase) && AcceptSym("("))
                    {
                        var number = ParseExpression();
                        ExpectSym(")");
                        expr = new OfDataExpression(SpanFrom(start), expr, number);
                    }
                    else expr = new OfDataExpression(SpanFrom(start), expr, data.val);
                }
                else if (la.kind == Scanner.Ident && (la.val.Equals("point", StringComparison.OrdinalIgnoreCase)
                                                      || la.val.Equals("points", StringComparison.OrdinalIgnoreCase)))
                {
                    Get();
                    expr = new PointExpression(SpanFrom(start), expr);
                }
                else return expr;
            }
        }

        private Expression ParsePrimary()
        {
            var start = la;
            switch (la.kind)
            {
                case Scanner.Number:
                    Get();
                    return new NumericConstExpression(SpanFrom(start), t.val);
                case Scanner.String:
                    Get();
                    if (t.val.Length < 2 || t.val[t.val.Length - 1] != '"')
                        errors.SynErr(t.line, t.col, "unterminated string");
                    return new StringConstExpression(SpanFrom(start), t.val.Replace("\"\"", "\""));
                case Scanner.Color:
                    Get();
                    return new ColorConstExpression(SpanFrom(start), t.val);
                case _KWtrue:
                case _KWfalse:
                    Get();
                    return new BoolConstExpression(SpanFrom(start), t.kind == _KWtrue);
                case Scanner.Ident:
                    return ParseIdentifier();
            }
            if (AcceptSym("("))
            {
                var inner = ParseExpression();
                ExpectSym(")");
                return inner;
            }
            Fail("expression expected");
            return null;
        }

        private Expression ParseIdentifier()
        {
            var tok = Get();
            var span = new SourceSpan(tok.Start, tok.End);
            var lower = tok.val.ToLowerInvariant();
            if (!IsSym("("))
            {
                if (ColorNames.Contains(lower))
                    return new ColorConstExpression(span, tok.val);
                return new IdentifierExpression(span, tok.val);
            }

            Get();
            if (lower == "iff")
            {
                var condition = ParseExpression();
                ExpectSym(",");
                var first = ParseExpression();
                ExpectSym(",");
                var second = ParseExpression();
                ExpectSym(")");
                return new IffExpression(condition, first, second);
            }

            var call = new FunctionInvokeExpression(new IdentifierExpression(span, tok.val));
            if (!IsSym(")"))
                do call.AddArg(ParseExpression()); while (AcceptSym(","));
            ExpectSym(")");
            call.SourceSpan.End = t.End;
            return call;
        }

        #endregion
    }
}
