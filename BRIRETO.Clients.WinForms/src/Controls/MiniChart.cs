/*
 * Shows a contract's daily opening prices over the last ninety days as a small chart, with its
 * symbol and description above it. Setting Contract clears the chart, asks the shared client for
 * one-day bars covering the past ninety days, and fills the two labels. Bar batches from the
 * client's event are kept only if they belong to the latest subscription. Each kept bar becomes a
 * point (open-time ticks, open price) and is passed to the renderer, and the control is then
 * repainted. The renderer draws below the labels and formats its axes through FormatX and FormatY.
 */
using System;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Subscriptions.Bars;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Clients.WinForms.Classes.Global;

namespace BRIRETO.Clients.WinForms.Controls
{
  public sealed partial class MiniChart : UserControl
  {
    /// <summary>
    /// The contract being charted; null means the labels stay blank and no subscription is made.
    /// </summary>
    IContract _contract;
    /// <summary>
    /// Built once in the constructor and reused; it keeps whatever point array was last passed to
    /// SetData.
    /// </summary>
    readonly MiniChartRenderer _renderer;
    /// <summary>
    /// The latest subscription from the Contract setter; its ID decides which incoming bar batches
    /// are drawn.
    /// </summary>
    IBarSubscription _subscription;

    public MiniChart()
    {
      InitializeComponent();

      lbDescription.Text = lbSymbol.Text = "";

      // Both formatters are passed as callbacks, and FormatY reads Contract on every call, so
      // price text follows the contract that is current at paint time.
      _renderer = new MiniChartRenderer(FormatX, FormatY);

      // If Global.Client is null, no bars can arrive, so the fixed sample points are shown
      // instead.
      if (Client != null)
      {
        var client = Client;
        client.Subscriptions.Bars.BarsReceived += TalriTia_OnBarsReceived;
        Disposed += (s, e) => client.Subscriptions.Bars.BarsReceived -= TalriTia_OnBarsReceived;
      }
      else
      {
        _renderer.SetData(_testData);
      }

      // The chart area is computed from Width and Height in OnPaint, so a resize must trigger a
      // full repaint; double buffering stops the chart flickering while it redraws.
      SetStyle(ControlStyles.ResizeRedraw, true);
      DoubleBuffered = true;
    }

    /// <summary>
    /// Sample points used only when there is no client; FormatX reads each X as a tick count and
    /// FormatY reads each Y as a price.
    /// </summary>
    readonly PointF[] _testData = new PointF[]
    {
      new PointF(633734698740000000, 333.56f),
      new PointF(633735560150000000, 346.5f),
      new PointF(633736421560000000, 350.4f),
      new PointF(633737282970000000, 353.13f),
      new PointF(633738144390000000, 350f),
      new PointF(633740725240000000, 342.548f),
      new PointF(633741586650000000, 348.934f),
      new PointF(633742448060000000, 343.78f),
      new PointF(633743309460000000, 363.31f),
      new PointF(633744170880000000, 364.5f),
      new PointF(633746752920000000, 367f),
      new PointF(633747614340000000, 362.6f),
      new PointF(633748475750000000, 363.5f),
      new PointF(633749337170000000, 369.5f),
      new PointF(633752781750000000, 371.33f),
      new PointF(633753643170000000, 376.94f),
      new PointF(633754504590000000, 367.1f),
      new PointF(633755366000000000, 381.5f),
      new PointF(633756227410000000, 386.02f),
      new PointF(633758808450000000, 386.15f),
      new PointF(633759669860000000, 376.17f),
      new PointF(633760531270000000, 381.75f),
      new PointF(633761392700000000, 387.51f),
      new PointF(633762254110000000, 386.05f),
      new PointF(633764835150000000, 384.34f),
      new PointF(633765696570000000, 383.75f),
      new PointF(633766557980000000, 385.97f),
      new PointF(633767419400000000, 395.76f),
      new PointF(633768280800000000, 395.03f),
      new PointF(633770862830000000, 398.17f),
      new PointF(633771724260000000, 399.98f),
      new PointF(633772585660000000, 406.79f),
      new PointF(633773447070000000, 404.1f),
      new PointF(633774308490000000, 402.85f),
      new PointF(633776889520000000, 402.8f),
      new PointF(633777750940000000, 410.01f),
      new PointF(633778612350000000, 394.09f),
      new PointF(633779473760000000, 388.8f),
      new PointF(633780335180000000, 391.1f),
      new PointF(633782916210000000, 394.73f),
      new PointF(633783777620000000, 396.1f),
      new PointF(633784639040000000, 402.09f),
      new PointF(633785500450000000, 396.3f),
      new PointF(633786361870000000, 396.66f),
      new PointF(633789804730000000, 391.9495f),
      new PointF(633790666140000000, 405.64f),
      new PointF(633791527570000000, 408.68f),
      new PointF(633792388980000000, 412.11f),
      new PointF(633795833300000000, 418.73f),
      new PointF(633796694700000000, 426.25f),
      new PointF(633797556130000000, 426f),
      new PointF(633798417540000000, 435.3f),
      new PointF(633799278960000000, 445.07f),
      new PointF(633801860000000000, 439.5f),
      new PointF(633802721400000000, 438.58f),
      new PointF(633803582820000000, 436.23f),
      new PointF(633804444240000000, 431.77f),
      new PointF(633805305650000000, 426.86f),
      new PointF(633807886660000000, 421.5f),
      new PointF(633808748100000000, 419.31f),
      new PointF(633809609510000000, 416.19f),
      new PointF(633810470930000000, 415.68f)
    };

    BRIRETO.Api.ITalriTia Client { get { return Classes.Global.Global.Client; } }
    public IContract Contract
    {
      get { return _contract; }
      set
      {
        // Assigning the same contract again does nothing, so the chart is not cleared and no
        // duplicate subscription is made.
        if (value == _contract) return;

        _contract = value;
        // Clearing first stops the previous contract's bars from showing while the new request is
        // pending.
        Clear();
        _subscription = null;

        if (_contract != null)
        {
          // Asks for bars from ninety days before now up to now, with one bar per day; the
          // returned subscription's ID is what OnBarsReceived compares against.
          _subscription = Client.Subscriptions.Bars.Subscribe(
            _contract.ID,
            Client.Subscriptions.Bars.Duration.Create(DateTime.Now.AddDays(-90), DateTime.Now),
            Client.Subscriptions.Bars.Description.CreateDays(1));
        }
        lbSymbol.Text = _contract == null ? "" : _contract.Symbol;
        lbDescription.Text = _contract == null ? "" : _contract.Description;
      }
    }


    void Clear()
    {
      _renderer.SetData(new PointF[0]);
      // Invalidate(false) repaints only this control and leaves the child labels alone.
      Invalidate(false);
    }

    void TalriTia_OnBarsReceived(ITalriTia a, BarsReceivedEventArgs e)
    {
      OnBarsReceived(e.Subscription, e.Bars);
    }

    void OnBarsReceived(ISubscription subscription, IReadOnlyList<Bar> bars)
    {
      // Batches from other subscriptions, batches that arrive before any subscription exists, and
      // empty batches are ignored, so an empty batch leaves the current chart as it is.
      if (_subscription == null || subscription.ID != _subscription.ID || !bars.Any())
        return;

      // One point per bar. For example, a bar that opened at time T with an open of 101.25 becomes
      // the point (T.Ticks, 101.25f).
      var data = new PointF[bars.Count];
      for (var i = 0; i < bars.Count; i++)
      {
        data[i].Y = (float)bars[i].Open;
        data[i].X = bars[i].OpenTimestamp.Ticks;
      }

      _renderer.SetData(data);
      Invalidate(false);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      // The chart starts below both labels plus a 5 px gap. For example, with two 13 px labels it
      // starts at y = 31 and is Height - 31 tall.
      var lablesHeight = lbSymbol.Height + lbDescription.Height + 5;
      _renderer.Render(this, e.Graphics, new Rectangle(1, lablesHeight, Width - 5, Height - lablesHeight));
      base.OnPaint(e);
    }

    /// <summary>
    /// Without a contract the value gets two decimals, so 333.555 becomes "333.56"; otherwise the
    /// contract formats its own price.
    /// </summary>
    string FormatY(double item) => Contract == null ? item.ToString("0.00") : Contract.PriceToString(item);

    /// <summary>
    /// Turns an X tick count back into a DateTime and shows it as month and day, such as "Mar 05".
    /// </summary>
    static string FormatX(double item) => new DateTime((long)item).ToString("MMM dd");
  }
}
