/*
 * Runs a bracket exit strategy from the active configuration, which is chosen by name from the
 * stored "MultiBrackets" list or edited through a dialog. GetItems feeds a picker, and SelectItem
 * or Configure replace _config. ExecuteOnClient first checks that a trailing stop can get a tick
 * subscription. It then builds limit and stop actions for each enabled bracket on the side
 * opposite the entry, priced as tick offsets from the "root" fill, and hands them to
 * StrategyManager. FillParameters writes the same bracket values into named parameters. GetOrders
 * previews the resulting quantities and prices.
 */
using BRIRETO.Api.Orders;
using BRIRETO.Api.Strategies.Params;
using BRIRETO.Api.Subscriptions.Ticks;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.Strategy;
using BRIRETO.Clients.WinForms.Classes.Strategy.Management;
using FactorConverterCtrl = BRIRETO.Clients.WinForms.Controls.FactorConverter;
using FactorEditorCtrl = BRIRETO.Clients.WinForms.Controls.FactorEditor;
using BRIRETO.Domain.OrderStrategies;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Classes.MultiBracketStrategies {
  class MultiBracketStrategy : OrderStrategy {
    /// <summary>
    /// Active configuration. It starts as a new default instance, so SelectedItem stays null until
    /// a stored entry is chosen.
    /// </summary>
    MultiBracketConfig _config=new MultiBracketConfig();

    /// <summary>
    /// Read from storage again on each access, so edits saved to the list are seen at once.
    /// </summary>
    MultiBracketConfigList ConfigList => UIGlobal.Storage.Get<MultiBracketConfigList>("MultiBrackets"); 

    public override object SelectedItem {
      get { 
        // Looks up the key by value, giving the name under which the active configuration is
        // stored.
        if (ConfigList.ContainsValue(_config)) return ConfigList.Keys[ConfigList.IndexOfValue(_config)];
        return null; 
      }
      set { SelectItem(value); }
    }

    public override string Name => "Multi Bracket";
    public override string Type => "MultiBracket";

    public override int Quantity => _config.TotalBase;

    private Api.ITalriTia Client => Global.Global.Client;

    private bool TickSubscriptionExistsFor(Api.Contracts.IContract c) {
        return Client.Subscriptions.Get().Any(s => s.Contract.Equals(c) && s is ITickSubscription);
    }
    
    private int GetGlobalTickSubscriptionCount() {
        // Counts only continuous tick subscriptions; other durations do not count toward the
        // limit.
        return Client.Subscriptions.Get().Count(s => s is ITickSubscription && s.Duration.Continuity == Api.Subscriptions.Continuity.Continuous);
    }

    private int? GetGlobalTickSubscriptionLimit() {
        return Client.Properties.ParseInt("MaxTicks").ToNullable();
    }

    /// <summary>
    /// Returns true without asking unless three things hold: an enabled bracket uses a TRSTP stop,
    /// the contract has no tick subscription, and one more would pass the limit. Example: with a
    /// limit of 10 and 10 continuous subscriptions, 11 &gt; 10, so the user is asked.
    /// </summary>
    private bool ConfirmExecution(UIOrderDraft initialOrder) {
        bool trailingStopFound = false;
        for (int i = 0; i < MultiBracketConfig.Count; i++) {                               
            var cfg = _config[i];
            if (cfg.Enabled && cfg.Stop.Type == StopType.TRSTP) {
                trailingStopFound = true;
                break;
            }
        }
        if (!trailingStopFound) return true;

        if (TickSubscriptionExistsFor(initialOrder.Contract)) return true;

        var global = GetGlobalTickSubscriptionCount();
        var maxGlobal = GetGlobalTickSubscriptionLimit();

        // If no limit value is available, execution goes ahead.
        if (!maxGlobal.HasValue || global + 1 <= maxGlobal) return true;

        string message = "Multi-Bracket Strategy is configured to send TrailingStop order(s), which consume tick subscriptions. " + Environment.NewLine +
            "There are no tick subscriptions available, TrailingStop may not work properly (trailing is not performed). " + Environment.NewLine + Environment.NewLine +
            "Do you really want to continue?";

        // The alert switch is passed by ref, so the dialog can change the stored setting.
        return MessageDialog.Confirm(null, ref Global.Global.GlobalConfig.Alerts.ConfirmationOrder, Resources.Localize(message), Resources.Localize("Order Confirmation"), true);
    }

    /// <summary>
    /// Disabled brackets are skipped entirely. StopOnClientDisconnection is written only when at
    /// least one bracket is enabled.
    /// </summary>
    protected override IStrategyParams FillParameters(UIOrderDraft initialOrder, IStrategyParams strategyParams) {
      for (int i = 0; i < MultiBracketConfig.Count; i++) {
        var cfg = _config[i];
        if (cfg.Enabled) {
          strategyParams.GetQualified("StopOnClientDisconnection").Value = _config.StopOnClientDisconnection;

          // Parameter names are 1-based: index 0 writes "Bracket1.Quantity" and so on.
          var bracketName = "Bracket" + (i + 1);
          strategyParams.GetQualified(bracketName + ".Quantity").Value = cfg.Quantity;
          strategyParams.GetQualified(bracketName + ".Target.Factor").Value = cfg.Limit.Factor;
          strategyParams.GetQualified(bracketName + ".Target.Type").Value = cfg.Limit.Type.ToString();
          strategyParams.GetQualified(bracketName + ".OCO").Value = cfg.OCO;
          strategyParams.GetQualified(bracketName + ".Stop.Factor").Value = cfg.Stop.Factor;
          strategyParams.GetQualified(bracketName + ".Stop.Type").Value = cfg.Stop.Type.ToString();
          strategyParams.GetQualified(bracketName + ".Stop.TrailingMode").Value = cfg.Stop.TrailingMode.ToString();
          strategyParams.GetQualified(bracketName + ".Stop.TrailingTrigger").Value = cfg.Stop.TrailingTrigger;
          strategyParams.GetQualified(bracketName + ".Stop.TrailingStop").Value = cfg.Stop.TrailingStop;
        }
      }
      return strategyParams;
    }

    protected override IStrategyContext ExecuteOnClient(UINewOrderDraft initialOrder) {
      if (!ConfirmExecution(initialOrder)) {
        // A declined run returns an unsubscribed context instead of null.
        var cancelledStrategyContext = new StrategyContext();
        cancelledStrategyContext.Unsubscribe();
        return cancelledStrategyContext;
      }

      // Exits go on the opposite side. The sign is +1 for a buy entry, so targets sit above the
      // fill and stops below.
      var side = initialOrder.Side.IsBuySide() ? Api.Values.Orders.OrderSide.Sell : Api.Values.Orders.OrderSide.Buy;
      var sign = initialOrder.Side.IsBuySide() ? 1 : -1;

      // Converts tick factors into a signed price offset. Example: tick 0.25 on a sell entry gives
      // -0.25, so a limit factor of 4 is offset -1.0 and a stop factor of 4 is offset +1.0.
      var priceFactor = initialOrder.Contract.TickSize * sign;

      var orders = new List<StrategyAction>();

      for (int i = 0; i < MultiBracketConfig.Count; i++) {
        var cfg = _config[i];
        if (cfg.Enabled) {
          var oco_ = cfg.IsOCO ? "OCO " : "";
          var limitName = $"{oco_}Limit {(i + 1)}";
          var stopName = $"{oco_}Stop {(i + 1)}";
          var limit = cfg.Limit.Type.ToOrderType();
          var stop = cfg.Stop.Type.ToOrderType();
          if (stop == Api.Values.Orders.OrderType.TrailingStop || stop == Api.Values.Orders.OrderType.TrailingStopLimit) {
            stopName += " (TR)";
          }

          // Each ratio is the leg's share of TotalBase.
          var limitRatio = (double)cfg.Limit.Qty / _config.TotalBase;
          var stopRatio = (double)cfg.Stop.Qty / _config.TotalBase;
          var isRoot = false;

          // The first bracket is marked root and its ratios are inverted. Example: Limit.Qty 4 of
          // TotalBase 10 gives 0.4, which becomes 0.6.
          if (i == 0) {
            limitRatio = 1.0 - limitRatio;
            stopRatio = 1.0 - stopRatio;
            isRoot = true;
          }
          
          if (cfg.IsOCO) {
            // An OCO bracket sends its limit and stop as one pair, using limitRatio for both. The
            // stop distance and trailing values are converted from ticks to price.
            orders.Add(new SendOCOOrders(initialOrder.Contract, limitName, stopName, "root", new FilledQty("root", limitRatio, isRoot), side, limit, new OffsetPrice("root", cfg.Limit.Factor * priceFactor), side, stop, new OffsetPrice("root", -cfg.Stop.Factor * priceFactor), new StrategyValue<double>(0), cfg.Stop.Factor * initialOrder.Contract.TickSize, 0, cfg.Stop.TrailingTrigger * initialOrder.Contract.TickSize, cfg.Stop.TrailingStop * initialOrder.Contract.TickSize, cfg.Stop.TrailingMode));
          }
          else {
            if (cfg.Limit.Enabled) {
              orders.Add(new SendOrder(limitName, "root", side, new FilledQty("root", limitRatio, isRoot), limit, new OffsetPrice("root", cfg.Limit.Factor * priceFactor), new StrategyValue<double>(0), 0));
            }
             if (cfg.Stop.Enabled) {
              // Trailing stop types go through a TrailingStop action with tick-converted distances
              // instead of an offset price.
              if (stop == Api.Values.Orders.OrderType.TrailingStop || stop == Api.Values.Orders.OrderType.TrailingStopLimit) {
                orders.Add(new TrailingStop(initialOrder.Contract, stopName, "root", side, new FilledQty("root", stopRatio, isRoot), stop, cfg.Stop.Factor * initialOrder.Contract.TickSize, 0, cfg.Stop.TrailingTrigger * initialOrder.Contract.TickSize, cfg.Stop.TrailingStop * initialOrder.Contract.TickSize, cfg.Stop.TrailingMode));
              }
              else {
                 orders.Add(new SendOrder(stopName, "root", side, new FilledQty("root", stopRatio, isRoot), stop, new OffsetPrice("root", -cfg.Stop.Factor * priceFactor), new StrategyValue<double>(0), 0));
              }
            }
          }
        }
      }

      // Every bracket action hangs off the "root" fill.
      var fill = new OrderFill("root", orders.ToArray());

      return StrategyManager.Instance.Run(initialOrder.ToApiUnsafe(), fill);
    }

    /// <summary>
    /// Needs a selected contract. The contract is set on the shared editor controls before the
    /// dialog opens.
    /// </summary>
    public void Configure() {
      if (Contract == null) {
        MessageDialog.AlertLocalized(OwnerStyle.None, "Please select contract");
        return;
      }
      FactorEditorCtrl.Contract = Contract;
      FactorConverterCtrl.Contract = Contract;
      var config = (MultiBracketConfig)PropertyMapDialog.Edit(Resources.Localize("Multi Bracket: ") + Contract.BaseSymbol, (string)SelectedItem, ConfigList, typeof(MultiBracketConfig), true);
      // A null result leaves the current configuration in place.
      if (config != null) {
        _config = config;
      }
    }

    /// <summary>
    /// The configure entry always comes first. A null item and the stored keys follow only when the
    /// list is not empty.
    /// </summary>
    public override IEnumerable<object> GetItems() {
      yield return StrategyUIHost.ConfigureItemName;

      var list = ConfigList;
      if (list.Count == 0) yield break;

      yield return null;

      foreach (var pair in list) yield return pair.Key;
    }

    public void SelectItem(object item) {
      // The item is cast to string, so a non-string item throws. Unknown names leave _config
      // unchanged.
      if ((string)item == StrategyUIHost.ConfigureItemName) {
        Configure();
      }
      else {
        if (ConfigList.ContainsKey((string)item)) _config = ConfigList[(string)item];
      }
    }

    public override IEnumerable<OrderItem> GetOrders(int qty, double price) {
      // A positive qty puts targets above price. Without a contract the factor is ±1, so the
      // factors act as raw price distances.
      var priceFactor = Contract != null ? Contract.TickSize * (qty > 0  ? 1 : -1) : 1;

      for (int i = 0; i < MultiBracketConfig.Count; i++) {
        var cfg = _config[i];
        if (cfg.Enabled) {
          var limitRatio = (double)cfg.Limit.Qty / _config.TotalBase;
          var stopRatio = (double)cfg.Stop.Qty / _config.TotalBase;
          var isRoot = false;

          if (i == 0) {
            limitRatio = 1.0 - limitRatio;
            stopRatio = 1.0 - stopRatio;
            isRoot = true;
          }
          // The root bracket takes what remains after truncating. Example: qty 10 and inverted
          // ratio 0.6 give 10 - 6 = 4, while a non-root leg with ratio 0.3 gives 3.
          var limitQty = isRoot ? qty - (int)(qty * limitRatio) : (int)(qty * limitRatio);
          var stopQty = isRoot ? qty - (int)(qty * stopRatio) : (int)(qty * stopRatio);
          if (cfg.Limit.Enabled) {
            yield return new OrderItem(limitQty, price + priceFactor * cfg.Limit.Factor);
          }
          if (cfg.Stop.Enabled) {
            // The stop sits on the opposite side of price from the target.
            yield return new OrderItem(stopQty, price - priceFactor * cfg.Stop.Factor);
          }
        }
      }
    }

  }
}
