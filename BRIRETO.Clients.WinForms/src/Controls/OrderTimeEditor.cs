/*
 * Edits an order's start and end times with two time pickers inside a group box. The box is
 * disabled for the order types listed in DisableTimesOrderTypes, and a disabled box gives drafts
 * no times. InitEditor loads a draft, and FillOrder and FillDraft write the times back. A start
 * equal to the picker's minimum, or an end equal to its maximum, is read as "no time" and stored
 * as null. The end picker's minimum always follows the start picker's value.
 */
using System;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Api.Values;
using System.Drawing;

namespace BRIRETO.Clients.WinForms.Controls
{
  public partial class OrderTimeEditor : UserControl
  {
    bool _showTitlesInLine;
    /// <summary>
    /// Order types that take no times. Membership is checked with a linear Array.IndexOf in
    /// UpdateEnableState.
    /// </summary>
    static readonly OrderType[] DisableTimesOrderTypes = new OrderType[] { OrderType.Undefined, OrderType.SL_Market,
      OrderType.SL_StopLimit, OrderType.SL_Stop, OrderType.SL_LimitIfTouched, OrderType.TS_StopLimit, OrderType.TS_Stop,
      OrderType.SL_StopLimit, OrderType.PE_Market, OrderType.PE_Limit, OrderType.PE_Stop, OrderType.PE_StopLimit,
      OrderType.PE_MarketOnClose, OrderType.PE_MarketWithProtection, OrderType.PE_StopLimitBracket,
      OrderType.PE_StopBracket, OrderType.PE_InstantLimit, OrderType.CO_TrailingStopInPrice,
      OrderType.CO_TrailingStopInPriceBracket, OrderType.CO_ContingentOrder, OrderType.CO_StopLossAsStop,
      OrderType.XOFF, OrderType.PA_Limit, OrderType.SE_Market, OrderType.SE_Limit, OrderType.SE_Stop,
      OrderType.SE_StopLimit, OrderType.SE_AutoTrailingStop, OrderType.XON,
      OrderType.CO_StrategyAlgorithm, OrderType.SE_MarketStop, OrderType.SE_AutoTrailingLinkedOrder,
      OrderType.IC_PlaceOrder, OrderType.NH_MarketOnClose };

    public OrderTimeEditor()
    {
      InitializeComponent();

      // Setting the property here runs its layout code, so the controls start in the stacked
      // arrangement.
      ShowTitlesInLine = false;
      ShowStartDate = true;

      tpStart.MaximumTimeSliding = true;
      // Adding 13 - DayOfWeek days always lands on the Saturday of the following week, at the
      // current time of day, less 1 ms. For example, on a Wednesday (3) it adds 10 days.
      tpStart.MaximumTime = DateTime.Now.AddDays(13 - (int)DateTime.Now.DayOfWeek).AddMilliseconds(-1);
    }

    public bool ShowEndDate { get { return tpEnd.ShowDate; } set { tpEnd.ShowDate = value; } }
    public bool ShowStartDate { get { return tpStart.ShowDate; } set { tpStart.ShowDate = value; } }
    public bool ShowTitlesInLine
    {
      get { return _showTitlesInLine; }
      set
      {
        _showTitlesInLine = value;

        // Everything is placed relative to the box's vertical centre. For example, with a height
        // of 100 the centre is 50, and the stacked layout puts lbStart at y 18, tpStart at 33,
        // lbEnd at 56 and tpEnd at 70.
        var center = groupBox.Height / 2;
        if (_showTitlesInLine)
        {
          lbStart.Location = new Point(7, center - 16);
          lbEnd.Location = new Point(13, center + 8);

          tpStart.Bounds = new Rectangle(lbStart.Right - 1, center - 18,
            groupBox.Width - lbStart.Right - 5, tpStart.Height);
          tpEnd.Bounds = new Rectangle(lbStart.Right - 1, center + 6,
            groupBox.Width - lbEnd.Right - 5, tpStart.Height);
        }
        else
        {
          lbStart.Location = new Point(7, center - 32);
          lbEnd.Location = new Point(7, center + 6);

          tpStart.Bounds = new Rectangle(10, center - 17, groupBox.Width - 16, 20);
          tpEnd.Bounds = new Rectangle(10, center + 20, groupBox.Width - 16, 20);
        }
      }
    }

    public void InitEditor(UIOrderDraft draft)
    {
      // The minimum is set to now before the values are loaded. A null draft time falls back to
      // the picker's default, and the end's minimum is set only after the start has been loaded.
      tpStart.MinimumTime = DateTime.Now;
      tpStart.UTCValue = draft.Start ?? tpStart.DefaultValue;
      tpEnd.UTCValue = draft.End ?? tpEnd.DefaultValue;
      tpEnd.MinimumTime = tpStart.Value;
      // This runs last, so if the box switches to enabled it overwrites the times just loaded with
      // "no time".
      UpdateEnableState(draft.Type);
    }

    public void UpdateEnableState(OrderType orderType)
    {
      var oldEnabled = groupBox.Enabled;
      groupBox.Enabled = Array.IndexOf(DisableTimesOrderTypes, orderType) == -1;
      // Values are reset only when the box changes from disabled to enabled, to the start's
      // default and the end's maximum that mean "no time". A change to disabled keeps the current
      // values.
      if (oldEnabled != groupBox.Enabled)
      {
        if (groupBox.Enabled)
        {
          tpStart.UTCValue = tpStart.DefaultValue;
          tpEnd.UTCValue = tpEnd.MaximumTime;
        }
      }
    }

    private void tpStart_OnValueChanged()
    {
      // Keeps the end from being set earlier than the start.
      tpEnd.MinimumTime = tpStart.Value;
    }

    public void Clear()
    {
      // Sets the start to its default and the end to its maximum, which GetDraftStart and
      // GetDraftEnd read as "no time".
      tpStart.Value = tpStart.DefaultValue;
      tpEnd.Value = tpEnd.MaximumTime;
    }

    internal void GetRelatedOrderTime(out DateTime relatedStart, out DateTime relatedEnd)
    {
      relatedStart = tpStart.RelatedValue;
      relatedEnd = tpEnd.RelatedValue;
    }

    internal void SetRelatedOrderTime(DateTime relatedStart, DateTime relatedEnd)
    {
      // DateTime.MinValue means "not given", and such an argument leaves that picker unchanged.
      if (relatedStart > DateTime.MinValue)
        tpStart.RelatedValue = relatedStart;
      if (relatedEnd > DateTime.MinValue)
        tpEnd.RelatedValue = relatedEnd;
    }

    public void FillOrder(UIOrderDraft draft)
    {
      draft.Start = GetDraftStart();
      draft.End = GetDraftEnd();
    }

    public void FillDraft(OrderDraftSerializable draft)
    {
      // A disabled box stores MinValue and MaxValue as the related times.
      draft.RelatedStart = groupBox.Enabled ? tpStart.RelatedValue : DateTime.MinValue;
      draft.RelatedEnd = groupBox.Enabled ? tpEnd.RelatedValue : DateTime.MaxValue;
      draft.Start = GetDraftStart();
      draft.End = GetDraftEnd();
    }

    public void FillTicket(OrderDraftSerializable draft)
    {
      tpStart.RelatedValue = draft.RelatedStart;
      tpEnd.RelatedValue = draft.RelatedEnd;
      UpdateEnableState(draft.Type);
      tpStart.ShowDate = true;
      // The end date is shown only for GTC orders, while the start date is always shown.
      tpEnd.ShowDate = draft.Flags == OrderFlags.GTC;
    }

    DateTime? GetDraftStart()
    {
      // Returns null if the box is disabled, if the picker's time is switched off, or if the start
      // is still at its minimum.
      return groupBox.Enabled && tpStart.TimePickerEnabled && tpStart.UTCValue != tpStart.MinimumTime
        ? tpStart.UTCValue : (DateTime?)null;
    }

    DateTime? GetDraftEnd()
    {
      // Returns null if the box is disabled, if the picker's time is switched off, or if the end
      // is still at its maximum.
      return groupBox.Enabled && tpEnd.TimePickerEnabled && tpEnd.UTCValue != tpEnd.MaximumTime
        ? tpEnd.UTCValue : (DateTime?)null;
    }
  }
}
