/*
 * Compiles a trading order statement into one call on the runtime trade engine. The constructor
 * strips quotes from the order names and keeps the quantity and price expressions, either of which
 * may be null. During symbol lookup Walk reports: trading outside strategy targets; total on an
 * entry; this-bar-on-close orders priced at anything but C or Close; and prices on orders that are
 * neither limit nor stop. A limit or stop price with a future reference and no flag gets the
 * OpenNextBar flag. Cast checking requires both expressions to be numeric, and Generate emits
 * either ExitOrder or EntryOrder.
 */
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.Custom.Strategy;

namespace BRIRETO.Clients.Charts.Custom.EL.AST
{
    internal class TradeActionStatement : Statement
    {
        readonly OrderSide _orderSide;
        readonly OrderType _orderType;

        readonly string _orderName;
        readonly bool _exit;
        readonly bool _total;
        readonly string _entryOrderName;
        readonly Expression _qty;
        readonly Expression _price;
        /// <summary>
        /// Not readonly because Walk may set it to OpenNextBar during SymbolLooking, which changes
        /// what GetQuickInfoText and Generate later emit.
        /// </summary>
        SignalFlags _signalFlags;

        public TradeActionStatement(OrderSide side, OrderType orderType, string OrderName, bool Exit, bool Total, string EntryOrderName, Expression Qty, Expression Price, SignalFlags SignalFlags)
        {
            _orderSide = side;
            _orderType = orderType;
            _exit = Exit;
            _total = Total;
            _orderName = StripQuotes(OrderName);
            _entryOrderName = StripQuotes(EntryOrderName);
            _qty = Qty;
            _price = Price;
            _signalFlags = SignalFlags;
        }

        public override IEnumerable<Node> Children()
        {
            // Either child may be null when the statement omits the quantity or the price.
            yield return _qty;
            yield return _price;
        }

        internal override string GetQuickInfoText(object param)
        {
            StringBuilder sb = new StringBuilder();

            // Builds tooltip markup with br separators; the flag line is added only when a flag is
            // set.
            sb.Append("<b>Order:</b> \"" + StripQuotes(_orderName) + "\"<br/>");
            sb.Append($"<b>Type:</b> {_orderType}<br/>");
            sb.Append($"<b>Side:</b> {_orderSide}<br/>");
            sb.Append($"<b>Qty:</b> {_qty}<br />");
            sb.Append($"<b>Price:</b> {_price}<br />");

            if (_signalFlags != 0)
            {
                sb.Append($"<b>Flag:</b> {_signalFlags}<br />");
            }

            return sb.ToString();
        }

        internal override void Walk(CompileContext context)
        {
            // Both optional children are walked before this node's checks, in every pass.
            WalkNull(_qty, context);
            WalkNull(_price, context);

            switch (context.CompilePass)
            {
                case CompilePass.SymbolLooking:
                    if (context.Target != CompileTarget.Strategy)
                    {
                        context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.TradingIsNotAllowed));
                    }

                    // Total applies only to exits, so an entry with _total set is reported.
                    if (!_exit && _total)
                    {
                        context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.TotalIsNotExpected));
                    }

                    if (_signalFlags == SignalFlags.ThisBarOnClose)
                    {
                        // The price is compared by its text in upper case, so c, C, close and
                        // CLOSE pass; any other expression, or no price at all, is reported.
                        if (_price == null || (_price.ToString().ToUpper() != "C" && _price.ToString().ToUpper() != "CLOSE"))
                        {
                            context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.CloseIsExpected));
                        }
                    }
                    else
                    {
                        if (_price != null)
                        {
                            // A price is only accepted on limit and stop orders.
                            if (_orderType != OrderType.Limit && _orderType != OrderType.Stop)
                            {
                                context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.OrderTypeIsExpected));
                            }
                            else if (_price.HasFutureReference)
                            {
                                if (_signalFlags != 0)
                                {
                                    context.Errors.Add(new EasyLanguageError(SourceSpan.Start, ErrorCode.Unsupported, _signalFlags));
                                }
                                else
                                {
                                    _signalFlags = SignalFlags.OpenNextBar;
                                }
                            }
                        }
                    }

                    break;

                case CompilePass.CastChecking:
                    // Both values must be numeric, and each is checked only when present.
                    if (_qty != null) CheckCast(TypeDef.Numeric, _qty.Type, context, ErrorCode.NumericExpressionExpected);
                    if (_price != null) CheckCast(TypeDef.Numeric, _price.Type, context, ErrorCode.NumericExpressionExpected);
                    break;

                case CompilePass.TypeAdjustment:
                    break;

                case CompilePass.ConstantOptimization:
                    break;
            }
        }

        internal override IEnumerable<CodeStatement> Generate(CodeDomGenerator g)
        {
            // The argument tells RTInfo whether the code is being compiled as a function.
            var objExp = RTInfo.TradeEngine(g.Context.Target == CompileTarget.Function);

            CodeExpression generatedInvoke;
            // The quantity is cast to int. A missing quantity is passed as -1 and a missing price
            // as 0.
            CodeExpression generatedQty = _qty != null ? g.CastedToInt(_qty) : new CodePrimitiveExpression(-1);
            CodeExpression generatedPrice = _price != null ? _price.Generate(g) : new CodePrimitiveExpression(0);

            // Exits pass two more arguments than entries: the name of the entry order and the
            // total flag.
            if (_exit)
            {
                generatedInvoke = new CodeMethodInvokeExpression(objExp, "ExitOrder", RTInfo.GetEnum(_orderSide), generatedQty, RTInfo.GetEnum(_orderType), generatedPrice, new CodePrimitiveExpression(_orderName),
                    RTInfo.GetEnum(_signalFlags), new CodePrimitiveExpression(_entryOrderName), new CodePrimitiveExpression(_total));
            }
            else
            {
                generatedInvoke = new CodeMethodInvokeExpression(objExp, "EntryOrder", RTInfo.GetEnum(_orderSide), generatedQty, RTInfo.GetEnum(_orderType), generatedPrice, new CodePrimitiveExpression(_orderName),
                    RTInfo.GetEnum(_signalFlags));
            }

            // Exactly one statement is produced for the order.
            yield return g.PostProcess(new CodeExpressionStatement(generatedInvoke), this);
        }
    }
}
