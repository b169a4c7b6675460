/*
 * Builds the opposite-side limit and/or stop drafts that bracket a new order placed from the DOM,
 * pricing each leg either as an exact price or as an offset in points from the entry price.
 * BracketOption holds one side's settings, and CreateLinkedDrafts picks the buy or sell option
 * from DomOptions. It copies contract, account, quantity, flags and allocation from the main draft
 * through CreateDraft. Offset legs also store that distance in ticks, which ModifyDeltaTicks later
 * shifts when a price changes. The static Instance gives callers one shared manager.
 */
using System;
using LanguageExt;
using System.ComponentModel;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Tools;

namespace BRIRETO.Clients.WinForms.Panels.Dom;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
public class CommonOption: Attribute
{
}

public struct BracketOption
{
    [DefaultValue(BracketLegs.None)]
    public BracketLegs Legs;
    [DefaultValue(0.000000000000d)]
    public double StopFactor;
    [DefaultValue(0.000000000000d)]
    public double LimitFactor;
    [DefaultValue(BracketPriceType.FactorInPoints)]
    public BracketPriceType PriceType;

    public BracketOption(BracketLegs legs, double stp, double lmt, BracketPriceType priceViewType)
    {
        Legs = legs;
        StopFactor = stp;
        LimitFactor = lmt;
        PriceType = priceViewType;
    }
}

public class DomBracketOrdersManager
{
    public static DomBracketOrdersManager Instance = new DomBracketOrdersManager();
    public Option<(Option<UINewOrderDraft> Limit, Option<UINewOrderDraft> Stop)> CreateLinkedDrafts(double price,
        UINewOrderDraft mainDraft, int curpos, DomOptions options)
    {
        var isBuy = mainDraft.Side.IsBuySide();
        // Brackets are built only when the side has legs enabled and the position is flat or in
        // the order's direction. A buy needs curpos >= 0 and a sell needs curpos <= 0, so a buy
        // against a short position gets no bracket.
        if ((isBuy && options.BuyBracket.Legs != BracketLegs.None && curpos >= 0) ||
            (!isBuy && options.SellBracket.Legs != BracketLegs.None && curpos <= 0))
        {
            var bracketOption = isBuy ? options.BuyBracket : options.SellBracket;
            UINewOrderDraft lmt = null, stp = null;
            if ((bracketOption.Legs & BracketLegs.Limit) != 0)
            {
                lmt = CreateDraft(!isBuy, OrderType.Limit, mainDraft);
                // The limit sits on the profit side of the entry. With a buy at 100 and
                // LimitFactor 2 in points, the sell limit is 102; for a sell it is 98.
                lmt.Price = bracketOption.PriceType == BracketPriceType.ExactPrice
                    ? bracketOption.LimitFactor
                    : price + (isBuy ? 1 : -1) * bracketOption.LimitFactor;
                lmt.Comments = GetComment(bracketOption.Legs);
                if (bracketOption.PriceType != BracketPriceType.ExactPrice)
                    lmt.DeltaTicks = GetTicksFromPoints(lmt.Price.Value - price, mainDraft.Contract.TickSize);
            }

            if ((bracketOption.Legs & BracketLegs.Stop) != 0)
            {
                stp = CreateDraft(!isBuy, options.STPLMT ? OrderType.StopLimit : OrderType.Stop, mainDraft);
                stp.Comments = GetComment(bracketOption.Legs);
                // The stop sits on the loss side. With a buy at 100 and StopFactor 1.5, the sell
                // stop is 98.5.
                stp.Price = bracketOption.PriceType == BracketPriceType.ExactPrice
                    ? bracketOption.StopFactor
                    : price - (isBuy ? 1 : -1) * bracketOption.StopFactor;
                // The second price goes further past the stop. With STPLMTFactor 0.5, a buy
                // bracket's 98.5 stop gets a limit of 98.0.
                stp.Price2 = stp.Price - options.STPLMTFactor * (isBuy ? 1 : -1);
                if (bracketOption.PriceType != BracketPriceType.ExactPrice)
                {
                    stp.DeltaTicks = GetTicksFromPoints(stp.Price.Value - price,
                        mainDraft.Contract.TickSize);
                    stp.DeltaTicks2 = GetTicksFromPoints(stp.Price2.Value - price,
                        mainDraft.Contract.TickSize);
                }

                if (options.TrailingStop)
                {
                    // The trailing type is set before the price-count check below, so that check
                    // sees the final order type.
                    stp.Type = options.STPLMT ? OrderType.TrailingStopLimit : OrderType.TrailingStop;
                    Hub.Orders.SetTrailingStopData(stp, price, options.TrailingStopDelta);
                }

                // If the final order type uses fewer than two prices, the second price and its
                // tick offset are dropped.
                if (stp.GetPriceCount() < 2)
                {
                    stp.Price2 = null;
                    stp.DeltaTicks2 = null;
                }
            }

            // A leg whose flag is not set stays null.
            return (lmt, stp);
        }

        return Prelude.None;
    }

    public void ModifyDeltaTicks(UIModifyOrderDraft draft, double priceChange)
    {
        // Only drafts that were priced by offset carry DeltaTicks, so exact-price drafts are left
        // alone. Both offsets shift by the same amount: a 0.5 move with a 0.25 tick size adds 2
        // ticks to each.
        if (draft.DeltaTicks != null)
        {
            var deltaTicks = GetTicksFromPoints(priceChange, draft.Contract.TickSize);
            draft.DeltaTicks = draft.DeltaTicks + deltaTicks;
            if (draft.DeltaTicks2 != null)
                draft.DeltaTicks2 = draft.DeltaTicks2 + deltaTicks;
        }
    }

    private int GetTicksFromPoints(double price, double tickSize)
    {
        // Math.Round uses round-half-to-even by default, so a distance of 2.5 ticks becomes 2.
        return (int)Math.Round(price / tickSize);
    }

    UINewOrderDraft CreateDraft(bool buy, OrderType type, UINewOrderDraft mainDraft)
    {
        // The new draft takes the given side and type, and everything else comes from the main
        // draft.
        return new UINewOrderDraft
        {
            Contract = mainDraft.Contract,
            Side = APITools.GetSide(buy),
            Flags = mainDraft.Flags,
            Quantity = mainDraft.Quantity,
            Type = type,
            Account = mainDraft.Account,
            UIAllocationBlock = mainDraft.UIAllocationBlock
        };
    }

    protected virtual string GetComment(BracketLegs bracketLegs)
    {
        // It returns "OCO Bracket" when both legs are set and "Bracket" otherwise.
        return ((bracketLegs & BracketLegs.Limit) != 0 && (bracketLegs & BracketLegs.Stop) != 0 ? "OCO " : "") + "Bracket";
    }
}
