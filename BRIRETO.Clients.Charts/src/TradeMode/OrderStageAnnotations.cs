/*
 * Supplies chart annotations for the orders and fills of the chart's symbol. Get walks every order
 * of the client and keeps those whose command timestamps overlap the requested range. For each
 * kept order it yields one OrderStageAnnotation per qualifying command, paired with the next
 * succeeded command, and one OrderStageFillAnnotation per active fill. Activate subscribes to the
 * client's login, command, order-state and fill events, and Deactivate or Dispose removes those
 * subscriptions. The order handlers apply the visibility, symbol and account checks, then raise
 * AnnotationChanged with the Order ID tag, while property setters and login raise Changed.
 */
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Orders.Fills;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Utils;
using BRIRETO.Utils;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Xml.Serialization;
using BRIRETO.Clients.WinForms.Classes.Global;

namespace BRIRETO.Clients.Charts.TradeMode
{
	public class OrderStageAnnotations : IAutoAnnotationProvider, IDisposable
	{
		public event EventHandler Changed;
		public event AddAnnotationEvent Add;
		public event AnnotationEvent Remove;
		public event AnnotationEvent AnnotationChanged;
		/// <summary>
		/// Without History the symbol is empty; Get, Equals, Name and every event handler compare
		/// against this value.
		/// </summary>
		[Browsable(false)] public string Symbol => History == null ? string.Empty : History.Symbol;

		[Description("Color of buy orders"), DisplayName("Back of Buy Order"),
		Category("Appearance"), XmlSerializable, DefaultValue(typeof(StoredColor), "Green")]
		public StoredColor BuyColor
		{
			get => _buyColor;
			set
			{
				// Changed fires only on an actual change, so assigning the current color again
				// raises nothing.
				if (_buyColor != value)
				{
					_buyColor = value;
					RaiseChanged();
				}
			}
		}
		[Description("Color of sell orders"), DisplayName("Back of Sell Order"),
		Category("Appearance"), XmlSerializable, DefaultValue(typeof(StoredColor), "Red")]
		public StoredColor SellColor
		{
			get => _SellColor;
			set
			{
				if (_SellColor != value)
				{
					_SellColor = value;
					RaiseChanged();
				}
			}
		}
		[Description("Color of sell orders"), DisplayName("Lines width"),
		Category("Appearance"), XmlSerializable, DefaultValue(3)]
		public int LineWidth
		{
			get => _lineWidth;
			set
			{
				// Only widths 1 to 15 are accepted; out-of-range values and the current width are
				// ignored without raising Changed.
				if (value > 0 && value < 16 && _lineWidth != value)
				{
					_lineWidth = value;
					RaiseChanged();
				}
			}
		}

		[Description("Shows/hides order stage annotations"),
		Category("Filter"), XmlSerializable, TypeConverter(typeof(BoolOnOffConverter)), DefaultValue(false)]
		public bool Visible
		{
			get => _visible; set
			{
				if (_visible != value)
				{
					_visible = value;
					RaiseChanged();
				}
			}
		}

		private BRIRETO.Clients.Charts.Custom.Colors.StoredColor _buyColor = (BRIRETO.Clients.Charts.Custom.Colors.StoredColor)System.Drawing.Color.Green;
		private BRIRETO.Clients.Charts.Custom.Colors.StoredColor _SellColor = (BRIRETO.Clients.Charts.Custom.Colors.StoredColor)System.Drawing.Color.Red;
		private int _lineWidth = 3;
		/// <summary>
		/// Read by the field initializer and the constructor, so changing it affects only instances
		/// created afterwards.
		/// </summary>
		public static bool DefaultVisible;
		private bool _visible = DefaultVisible;
		[Description("Shows orders/fills of selected account only"), DisplayName("Only Selected Account"),
        Category("Filter"), XmlSerializable, TypeConverter(typeof(BoolOnOffConverter)), DefaultValue(false)]
		public bool OnlySelectedAccount
		{
			get => _onlySelectedAccount; set
			{
				if (_onlySelectedAccount != value)
				{
					_onlySelectedAccount = value;
					RaiseChanged();
				}
			}
		}

		private bool _onlySelectedAccount = false;

		/// <summary>
		/// Resolved from the global on every access, so Hook and Unhook act on whichever client is
		/// current at call time.
		/// </summary>
		private BRIRETO.Api.ITalriTia Client => BRIRETO.Clients.WinForms.Classes.Global.Global.Client;
		private bool _hooked;

		public OrderStageAnnotations()
        {
			_visible = DefaultVisible;
		}

		public void Dispose()
        {
			this.Deactivate();
        }

        private void Hook()
		{
			// The flag keeps repeated Activate calls from subscribing twice, which would deliver
			// every event twice.
			if (this._hooked)
			{
				return;
			}
			Client.Connection.Aggregate.LoginCompleted += new GFApiEventHandler<LoginCompleteEventArgs>(this.TalriTia_OnLoginCompleted);
			Client.Orders.CommandUpdated += this.TalriTia_OnCommandUpdated;
			Client.Orders.OrderStateChanged += this.TalriTia_OnOrderStateChanged;
			Client.Orders.OrderFilled += this.TalriTia_OnOrderFilled;
			_hooked = true;
		}

		private void Unhook()
		{
			// Without a prior Hook this returns at once, so Deactivate or Dispose may be called on
			// an instance that was never activated.
			if (!_hooked)
			{
				return;
			}
			// A new delegate still removes the handler added in Hook, because delegate equality
			// compares target and method.
			Client.Connection.Aggregate.LoginCompleted -= new GFApiEventHandler<LoginCompleteEventArgs>(this.TalriTia_OnLoginCompleted);
			Client.Orders.CommandUpdated -= this.TalriTia_OnCommandUpdated;
			Client.Orders.OrderStateChanged -= this.TalriTia_OnOrderStateChanged;
			Client.Orders.OrderFilled -= this.TalriTia_OnOrderFilled;
			_hooked = false;
		}

		/// <summary>
		/// Joins side, version quantity, contract and the version's type/price text, prefixing
		/// "Modify to " for Modify commands; a command without a version yields only its type name.
		/// </summary>
		public static string OrderCommandShort(IOrder order, ICommand cmd)
		{
			var version = cmd.Version;
			if (version != null)
			{
				var text = string.Format("{0} {1} {2} {3}", order.Side, version.Quantity, order.Contract, version.GetTypePriceString());
				if (cmd.Type == CommandType.Modify)
				{
					text = "Modify to " + text;
				}
				return text;
			}
			return cmd.Type.ToString();
		}

		public string FormatTooltip(BRIRETO.Api.Orders.Fills.IFill fill)
		{
			return fill.ToString();
		}

		public string FormatTooltip(IOrder order, ICommand command)
		{
			// A command whose ID equals the order's ticket number gets the full order text plus
			// total filled quantity; any other command gets the short command text.
			if (command.ID.Value == order.TicketNumber.Value)
			{
				return string.Format("{0}\n{1} fill(s)", order, order.Fills.TotalQuantity);
			}
			return OrderCommandShort(order, command);
		}

		static OrderStageAnnotations()
		{
			DefaultVisible = false;
		}

		private void TalriTia_OnLoginCompleted(ITalriTia client, LoginCompleteEventArgs e)
		{
			if (Visible)
			{
				// Changed is posted through BeginInvoke on the shared InvokeControl rather than
				// raised inside the login callback.
				Singleton<InvokeControl>.Instance.BeginInvoke(new Action(this.RaiseChanged));
			}
		}

		private void TalriTia_OnOrderStateChanged(ITalriTia client, OrderStateChangedEventArgs e)
		{
			if (!Visible)
				return;
			// Orders of other symbols, and of other accounts when OnlySelectedAccount is on, never
			// reach AnnotationChanged.
			if (e.Order.Contract.Symbol != Symbol)
				return;
			if (OnlySelectedAccount && !TestForAccount(e.Order.Account))
				return;
			RaiseChanged(OrderIDTag, e.Order.ID);
		}

		private void TalriTia_OnCommandUpdated(ITalriTia client, CommandUpdatedEventArgs e)
		{
			if (!Visible)
				return;
			if (e.Order.Contract.Symbol != Symbol)
				return;
			if (OnlySelectedAccount && !TestForAccount(e.Order.Account))
				return;
			RaiseChanged(OrderIDTag, e.Order.ID);
		}

		private void TalriTia_OnOrderFilled(ITalriTia client, OrderFilledEventArgs e)
		{
			// Same three checks as the other order handlers, with the first two combined.
			if (!Visible || e.Order.Contract.Symbol != Symbol)
				return;
			if (OnlySelectedAccount && !TestForAccount(e.Order.Account))
				return;
			RaiseChanged(OrderIDTag, e.Order.ID);
		}


		private void RaiseChanged()
		{
			// Changed is raised with null EventArgs, so handlers must not read the argument.
			Changed?.Invoke((object)this, (EventArgs)null);
		}

		private void RaiseChanged(string Tag, object Value)
        {
			AnnotationChanged?.Invoke(this, Tag, Value);
        }


		/// <summary>
		/// Providers are equal when their symbols match, whatever their colors, width or
		/// visibility; a constant hash code keeps equal instances with equal hashes.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = (obj as OrderStageAnnotations);
			return other != null && other.Symbol == Symbol;
		}

		public override int GetHashCode()
		{
			return 0;
		}

		/// <summary>
		/// These tags are listed by TagNames; only OrderIDTag is passed with AnnotationChanged
		/// here.
		/// </summary>
		internal const string OrderIDTag = "Order ID";
		internal const string CmdIDTag = "Ticket#";
		internal const string FillIDTag = "Fill ID";
		internal const string DateTimeTag = "Agg. Date/Time";

		/// <summary>
		/// Order-level filter: the account check comes first, then the state must be working,
		/// filled, confirmed or cancelled.
		/// </summary>
		private bool Filter(IOrder order)
		{
			if (OnlySelectedAccount && !TestForAccount(order.Account))
				return false;
			return order.CurrentState.IsWorking() || order.CurrentState == OrderState.Filled || order.CurrentState == OrderState.Confirmed || order.CurrentState == OrderState.Cancelled;
		}

		private bool TestForAccount(BRIRETO.Api.Accounts.IAccount account)
        {
			// Passes when the currently selected account-or-block value contains the given
			// account.
			return AccountOrBlockFuncs.ContainsAccount(Hub.Accounts.SelectedMultiAssetAob.Value, account);
        }

		/// <summary>
		/// Keeps only succeeded Create, Modify or Stop commands; Create and Modify also need a
		/// version with a non-zero price, while Stop needs no version, so a succeeded Modify at
		/// price 0 is dropped.
		/// </summary>
		private bool Filter(IOrder order, ICommand command)
		{
			return command.State == CommandState.Succeeded && (command.Type == CommandType.Modify || command.Type == CommandType.Create || command.Type == CommandType.Stop) && (command.Type == CommandType.Stop || command.Version != null && command.Version.Price != 0.0);
		}

		public IEnumerable<IAutoAnnotation> Get(DateTime from, DateTime to, Timeframe timeframe, TimeSpan timeAlignment)
		{
			if (!Visible)
				yield break;
			// Both bounds are converted to UTC before being compared with command timestamps.
			from = from.ToUniversalTime();
			to = to.ToUniversalTime();
			foreach (IOrder order in Client.Orders.Get())
			{
				if (order.Contract.Symbol == Symbol)
				{
					// Overlap test on the span from first to last command: commands at 10:00 and
					// 10:30 with a range of 10:15 to 11:00 pass. First() requires every order to
					// have at least one command.
					if (order.Commands.First().Timestamp <= to &&
						from <= order.Commands.Last().Timestamp)
					{
						if (Filter(order))
						{
							foreach (ICommand command in order.Commands)
							{
								if (Filter(order, command))
									yield return new OrderStageAnnotation(this, command, this.FindNextCommand(command));
							}
						}
						// Fills are examined for every order in range, independently of
						// Filter(order); only active fills are yielded.
						foreach (IFill fill in order.Fills)
						{
							if (fill.IsActive)
							{
								yield return new OrderStageFillAnnotation(this, fill);
							}
						}
					}
				}
			}
		yield break;
		}

		private ICommand FindNextCommand(ICommand current)
		{
			// Takes the first succeeded command, in Commands order, whose ResultTimestamp is later
			// than the current one; for the latest command this returns null.
			return current.Order.Commands.Where((ICommand cmd) => cmd.State == CommandState.Succeeded).FirstOrDefault((ICommand cmd) => cmd.ResultTimestamp > current.ResultTimestamp);
		}

		[Browsable(false)]
		public IEnumerable<string> TagNames
		{
			get
			{
				// A new array is built on every read.
				return new[]{ OrderIDTag, CmdIDTag, FillIDTag, DateTimeTag };
			}
		}

		[Browsable(false)]
		public string Name
		{
			get
			{
				return this.Symbol + " Stages of Orders";
			}
		}

		public void Activate()
		{
			Hook();
		}

		public void Deactivate()
		{
			Unhook();
		}

		protected void RaiseAdd(IAutoAnnotation annotation)
		{
			if (Add != null)
			{
				Add(annotation);
			}
		}

		protected void RaiseRemove(IAutoAnnotationProvider provider, string tag, object value)
		{
			if (Remove != null)
			{
				Remove(provider, tag, value);
			}
		}

		public IAutoAnnotationProvider Clone()
		{
			// The clone is a fresh instance with default settings and no History.
			return new OrderStageAnnotations();
		}
		[Browsable(false)] public Charts.TimeSeries.HistoryTimeSeries History { get; set; }
		[Browsable(false)] public bool MasterOnly => false; 
	}
}
