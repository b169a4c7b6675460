/*
 * Receives TS order reports as emails through an SMTP capture server, checks each letter's sender,
 * parses it into a TSMessage and turns that into an order draft using either the extended map or
 * the workspace and symbol mappings. Depending on the report type and Config.SendMode, the draft
 * is sent as a new order, or it cancels, modifies or converts to market an existing order found by
 * matching side, contract, account block, comments and prices. Messages that arrive while the
 * client is disconnected, or while older ones are still queued, wait in MessageQueue and are
 * replayed after login. Several order-ID sets and the working-order list are shared between the
 * capture handlers and the client's order events, and _curTsMessage supplies log context while a
 * message is being processed. Each step is logged to a daily file and to Logs, each letter is
 * forwarded according to the redirect settings, and login, logout and internal errors can be
 * reported by notification email.
 */
using BRIRETO.Api;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Orders.Drafts.Validation;
using BRIRETO.Api.Orders.Fills;
using BRIRETO.Api.Orders.Versions;
using BRIRETO.Api.Values;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.AutoX.Maps;
using BRIRETO.Clients.AutoX.Maps.Account;
using BRIRETO.Clients.AutoX.Maps.Extended;
using BRIRETO.Clients.AutoX.Maps.Order;
using BRIRETO.Clients.AutoX.Maps.Symbol;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes;
using static BRIRETO.Clients.WinForms.Classes.Hub;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.Clients.WinForms.Panels.OrderTicket;
using BRIRETO.Collections;
using BRIRETO.Domain.Common;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Classes.Mail;
using BRIRETO.WinForms.Controls;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Docking;
using LanguageExt;
using LanguageExt.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AbbreviatedOrderPanel = BRIRETO.Clients.WinForms.Panels.OrderTicket.AbbreviatedOrderPanel;
using BaseOrderDraft = BRIRETO.Api.Orders.Drafts.BaseOrderDraft;
using OrderDraft = BRIRETO.Api.Orders.Drafts.OrderDraft;
using ModifyOrderDraft = BRIRETO.Api.Orders.Drafts.ModifyOrderDraft;

namespace BRIRETO.Clients.AutoX.TS {
	/// <summary>
	/// One shared manager (Instance) owns the capture server, the message queue and all order
	/// bookkeeping; the constructor only hooks server events, and JoinClient has to run later
	/// before any order or connection events arrive.
	/// </summary>
	public class CaptureManager {
		#region Events
		/// <summary>
		/// Raised after each log entry is stored, with the Log itself passed as sender and empty
		/// event args.
		/// </summary>
		public event EventHandler NewLog;
		#endregion

		#region Constants
		/// <summary>
		/// Prepended to every captured order's comments; later reports find their orders by
		/// comparing these comments with those of existing orders.
		/// </summary>
		internal const string PrefixAutoX = "AutoX: ";
		#endregion

		#region Fields
		/// <summary>
		/// Created on first use by LogWriter and kept open afterwards.
		/// </summary>
		private StreamWriter _logWriter;

		/// <summary>
		/// Every log entry in arrival order; appended under the lock in AddLog and never trimmed.
		/// </summary>
		public readonly List<Log> Logs = new List<Log>();

		/// <summary>
		/// Parsed messages that could not be processed on arrival; ProcessMessageQueue replays them
		/// in order and then empties the queue.
		/// </summary>
		public readonly TSMessageQueue MessageQueue = new TSMessageQueue();

		/// <summary>
		/// Tradestation orders passed to BRIRETO
		/// </summary>
		private readonly SortedList<OrderID, IOrder> _tsWorkingOrders = new SortedList<OrderID, IOrder>();

		/// <summary>
		/// Orders those must be filtered from capturing processing due to manual handling
		/// </summary>
		private readonly SafeSet<OrderID> _heldOrders = new SafeSet<OrderID>();

		/// <summary>
		/// Orders already consumed by a Filled report, so a repeated Filled report with the same
		/// parameters matches a different order or none.
		/// </summary>
		private readonly SafeSet<OrderID> _processedFilled = new SafeSet<OrderID>();

		/// <summary>
		/// Orders already consumed by a Cancelled report, used the same way as _processedFilled for
		/// cancel reports.
		/// </summary>
		private readonly SafeSet<OrderID> _processedCancelled = new SafeSet<OrderID>();

		/// <summary>
		/// Already processed messages to avoid duplication
		/// </summary>
		private readonly SortedList<string, TSMessage> _duplicateMessages = new SortedList<string, TSMessage>();

		// very temporary context for log from callback
		private TSMessage _curTsMessage = TSMessage.Empty;
		#endregion

		#region Properties
		public TSConfig Config = new TSConfig();

		public bool Activated {
			get {
				return SmtpServer.Activated;
			}
			set {
				// Any change of state clears the duplicate keys and the queue, so nothing captured
				// before is replayed or counted as a duplicate afterwards.
				if (value != SmtpServer.Activated) {
					_duplicateMessages.Clear();
					MessageQueue.Clear();
					if (value) {
						AddLog(LogLevel.Info, "Starting");
						AutoXStub.State.Value = Clients.WinForms.Classes.Global.AutoXStub.StateAutoX.Connecting;
						// Redirect settings are handed over before Start so the server forwards
						// letters with the current configuration.
						SmtpServer.RedirectSettings = Config.RedirectSettings;
						SmtpServer.Start(Config.ListenPort);
						// Start can leave the server inactive, so the connection state follows the
						// server's actual state rather than the requested value.
						if (SmtpServer.Activated) {
							AutoXStub.State.Value = Clients.WinForms.Classes.Global.AutoXStub.StateAutoX.Connected;
						} else {
							AutoXStub.State.Value = Clients.WinForms.Classes.Global.AutoXStub.StateAutoX.Disconnected;
						}
					} else {
						AddLog(LogLevel.Info, "Stopping");
						SmtpServer.Stop();
						AutoXStub.State.Value = Clients.WinForms.Classes.Global.AutoXStub.StateAutoX.Disconnected;
					}
					// The requested value is stored even when the server did not start;
					// SendNotification checks this flag, not the server state.
					Config.Enabled = value;
				}
			}
		}

		private static ITalriTia Client {
			get {
				return Global.Client;
			}
		}
		#endregion

		#region Control
		/// <summary>
		/// Built before the client exists, which is why the client handlers are attached in
		/// JoinClient instead of the constructor.
		/// </summary>
		public static readonly CaptureManager Instance = new CaptureManager();

		internal SmtpCaptureServer SmtpServer = new SmtpCaptureServer();
		/// <summary>
		/// Lets the login handler post ProcessMessageQueue through BeginInvoke instead of running
		/// the replay inside the event callback.
		/// </summary>
		private static readonly InvokeControl Invoker = new InvokeControl();

		public CaptureManager() {
			SmtpServer.IncomingLetter += SmtpServer_IncomingLetter;
			SmtpServer.InternalError += SmtpServer_InternalError;
		}

		/// <summary>Joins the client's events, once the plug-in has the Trader's client (Instance is built before it).</summary>
		internal void JoinClient() {
			// Does nothing while no client is available.
			if (Client != null) {
				Client.Orders.CommandUpdated += TalriTia_OnCommandUpdated;
				Client.Orders.OrderFilled += TalriTia_OnOrderFilled;
				Client.Orders.OrderConfirmed += TalriTia_OnOrderConfirmed;
				Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;
				Client.Connection.Aggregate.Disconnected += TalriTia_OnDisconnected;
			}
		}

		/// <summary>
		/// Mails the error text with silent set; the empty continuation swallows a failed send so
		/// it cannot raise again from this async void handler.
		/// </summary>
		public async void OnThreadException(Exception e) {
			string text = ErrorAlertDialog.CreateErrorText(e);

			await SendNotification(Clients.WinForms.Classes.Global.Global.Labeling.AppTitle + " Internal Error", text, true).ContinueWith(x => { });
		}
		#endregion

		#region Notifications
		private async void TalriTia_OnLoginCompleted(ITalriTia c, LoginCompleteEventArgs a) {
			if (Client.Connection.Aggregate.IsConnected) {
				// The notification is only sent when the login left the client connected, but the
				// queued messages are replayed in either case.
				await SendNotification("Trader logged in", string.Empty);
			}
			Invoker.BeginInvoke<Action>(ProcessMessageQueue);
		}

		private async void TalriTia_OnDisconnected(ITalriTia c, DisconnectedEventArgs e) {
			// Only disconnections made by the user are reported by mail.
			if (e.Reason == DisconnectionReason.ByUser) {
				await SendNotification("Trader disconnected", string.Empty);
			}
		}

		/// <summary>
		/// Nothing is mailed while the capture is disabled in Config.
		/// </summary>
		private async Task SendNotification(string subject, string message, bool silent = false) {
			if (Config.Enabled) {
				await SendNotification(Config.RedirectSettings, Config.NotificationEmails, subject, message, silent);
			}
		}

		/// <summary>
		/// Returns at once when no notification addresses are configured. The redirect settings are
		/// cloned so the shared configuration keeps its groups, then the clone's groups are
		/// replaced by a single group holding the notification addresses and a footer naming the
		/// application is appended.
		/// </summary>
		internal static async Task SendNotification(MailSettings redirectSettings, string notificationEmails, string subject, string message, bool silent) {
			if (string.IsNullOrEmpty(notificationEmails)) {
				return;
			}
			MailSettings sentMail = redirectSettings.Clone();
			var grp = new MailGroup { Addresses = notificationEmails };
			sentMail.Groups.Clear();
			sentMail.Groups.Add(grp);

			message += "\n\nThis message has been generated by " + Clients.WinForms.Classes.Global.Global.Labeling.AppTitle;

			// The sender is the logged user's name when there is one, otherwise the mailer is
			// built with null.
			Mailer mailer = !string.IsNullOrEmpty(Clients.WinForms.Classes.Global.Global.LoggedUserName)
							? new Mailer(Clients.WinForms.Classes.Global.Global.LoggedUserName)
							: new Mailer(null);
			try {
				await mailer.SendAsync(sentMail, subject, message, null, new List<string>());
			} catch (Exception ex) {
				// Silent callers get no dialog on a failed send; the failure is then dropped.
				if (!silent) {
					MessageDialog.AlertLocalized(Application.OpenForms[0], "Cannot send email/sms: {0}", ex.Message);
				}
			}
		}
		#endregion

		#region BRIRETO events
		private void TalriTia_OnOrderConfirmed(ITalriTia talritia, OrderConfirmedEventArgs e) {
			// Confirmation can change an order's ID; only an order already tracked is re-keyed
			// under its new ID, so later desynchronization checks still find it.
			if (_tsWorkingOrders.Remove(e.OriginalOrderID)) {
				_tsWorkingOrders.Add(e.Order.ID, e.Order);
			}
		}

		private void TalriTia_OnOrderFilled(ITalriTia talritia, OrderFilledEventArgs e) {
			OnOrderFilled(e.Order, e.Fill);
		}

		/// <summary>
		/// A tracked order is one sent from a captured Active report and not yet consumed by a
		/// Filled or Cancelled report. When such an order gets an active fill, the check waits
		/// DesynchronizationTimeout seconds; if the order then has filled quantity and is still
		/// tracked, no Filled report arrived and the user is alerted.
		/// </summary>
		private void OnOrderFilled(IOrder order, IFill fill) {
			if (fill.IsActive) {
				if (_tsWorkingOrders.ContainsKey(order.ID)) {
					AddLog(order, LogLevel.Info, "Possible desynchronization");
					new TimeoutAction(Config.DesynchronizationTimeout * 1000, new SimpleAction(delegate {
						if (order.Fills.TotalQuantity != 0 && _tsWorkingOrders.ContainsKey(order.ID)) {
							AddLog(order, LogLevel.Error, "Desynchronization");
							MessageDialog.Alert(Application.OpenForms[0], Resources.Localize("Trader order filled, but Filled report was not coming\n{0}:{1}\n{2}", order.ID, order, order.Comments), Resources.Localize("AutoX Desynchronization"));
						}
					}));
				}
			}
		}

		/// <summary>
		/// Releases holds taken by CancelOrder and ReplaceOrder once a cancel or modify command for
		/// that order is accepted; create commands never release a hold.
		/// </summary>
		private void TalriTia_OnCommandUpdated(ITalriTia talritia, CommandUpdatedEventArgs e) {
			switch (e.Command.Type) {
				case CommandType.Create:
					break;
				default:
					if (e.Command.State == CommandState.Accepted) {
						_heldOrders.Remove(e.Order.ID);
					}
					break;
			}
		}
		#endregion

		#region Order actions
		/// <summary>
		/// Gates run in order: optional market conversion, validation with a choice to fix manually
		/// or drop, then the confirmation dialog when enabled, and finally either manual entry
		/// through the order ticket or a direct send.
		/// </summary>
		private void SendOrder(string tsOrderDescription, string signal, UINewOrderDraft draft, TSMessage message, bool sendMarket) {
			if (sendMarket) {
				// convert to market order
				draft.Type = OrderType.Market;
				draft.Price = null;
				draft.Price2 = null;
				draft.ClearExtData();
			}
			var manualSend = false;
			var draftError = Client.Orders.Drafts.Validate(draft.ToApiUnsafe());
			// An invalid draft is never sent directly: the user either opens it for manual
			// correction or sending stops here.
			if (draftError.Any()) {
				AddLog(LogLevel.Error, "Invalid order parts: {0}", ErrorsToString(draftError));
				if (MessageDialog.Confirm(Application.OpenForms[0], Resources.Localize("Do you want to correct an invalid captured order ({0}; {1})?", tsOrderDescription, signal), Resources.Localize("AutoX Order"))) {
					// manual editing forced
					manualSend = true;
				} else {
					// cancel sending
					return;
				}
			}
			if (Config.Confirmation) {
				// The dialog may ask to rebuild the draft from the message; Cancel drops the
				// order, Yes means manual entry and any other result sends automatically.
				bool reload = false;
				DialogResult dialogResult = ManualOrderConfirmationForm.Confirm(message, ref reload);
				if (dialogResult == DialogResult.Cancel) {
					return;
				}
				if (reload) {
					// recreate draft
					CreateDraft(message, newdraft => {
						draft = newdraft;
					});
					if (draft == null) {
						return;
					}
					if (sendMarket) {
						draft.Type = OrderType.Market;
					}
				}
				manualSend = dialogResult == DialogResult.Yes;
			}
			// Manual submission type means confirmation was on, not that the user chose manual
			// entry.
			draft.SubmissionType = ToSubmissionType(Config.Confirmation);

			if (manualSend) {
				AddLog(LogLevel.Info, "Manual sending");
				OrderEntry.PopulateOrder(draft);
			} else {
				IOrder order = Hub.Orders.SendOrder(draft);
				AddLog(order, LogLevel.Info, "Sent");
				// Only non-market orders are tracked for the desynchronization check and for
				// re-keying on confirmation.
				if (order.Type != OrderType.Market) {
					_tsWorkingOrders.Add(order.ID, order);
				}
			}
		}

		private static SubmissionType ToSubmissionType(bool isManual) {
			return isManual ? SubmissionType.Manual : SubmissionType.Automatic;
		}

		private static string ErrorsToString(IReadOnlyList<OrderDraftValidationError> errors) {
			return errors.Select(e => e.ToString()).Aggregate("", (a, b) => a + ", " + b);
		}

		/// <summary>
		/// Validation errors, a missing order and a final-state order each stop with a log entry; a
		/// partially filled order only produces a warning. The order is then held, and depending on
		/// confirmation the cancel is sent, handed to the user, or dropped.
		/// </summary>
		private void CancelOrder(string orderDescription, string signal, OrderDraft draft, IOrder tsOrder) {
			var title = new Func<string>(() => Resources.Localize("AutoX Cancel Request"));
			var validationErrors = Client.Orders.Drafts.Validate(draft);
			if (validationErrors.Any()) {
				AddLog(LogLevel.Error, "Invalid order parts: {0}", ErrorsToString(validationErrors));
				MessageDialog.Alert(Application.OpenForms[0], Resources.Localize("Invalid captured cancel request {0}; {1}", orderDescription, signal), title());
				return;
			}

			if (tsOrder == null) {
				AddLog(LogLevel.Error, "Unknown order");
				MessageDialog.Alert(Application.OpenForms[0], Resources.Localize("Cancel Request for unknown order {0}; {1}", orderDescription, signal), title());
				return;
			}
			if (tsOrder.IsFinalState) {
				AddLog(tsOrder, LogLevel.Error, "Non-working order: {0}", tsOrder.CurrentState);
				// Among final states only Filled gets a dialog; the others are only logged.
				if (tsOrder.CurrentState == OrderState.Filled) {
					MessageDialog.Alert(Application.OpenForms[0], Resources.Localize("Cancel Request for filled order: \n{0}; {1}\n{2}: {3}", orderDescription, signal, tsOrder.TicketNumber, tsOrder), title());
				}
				return;
			}
			// The warning does not stop the cancel, which then applies to the unfilled rest.
			if (tsOrder.Fills.TotalQuantity > 0) {
				AddLog(tsOrder, LogLevel.Error, "Partially filled ({1}/{2}) order: {0}", tsOrder.CurrentState, tsOrder.Fills.TotalQuantity, tsOrder.Quantity);
				MessageDialog.Alert(Application.OpenForms[0], Resources.Localize("Cancel Request for partially filled order: \n{0}; {1}\n{2}: {3}", orderDescription, signal, tsOrder.TicketNumber, tsOrder), title());
			}
			// Holding the order keeps FindOrder and ReplaceOrder from matching it while the cancel
			// is in progress; the hold ends on Cancel below or when TalriTia_OnCommandUpdated sees
			// the command accepted.
			_heldOrders.Add(tsOrder.ID);
			if (Config.Confirmation) {
				DialogResult dialogResult = MessageBox.Show(Resources.Localize("Do you want to cancel it manually?\n{0}; {1}\n{2}: {3}", orderDescription, signal, tsOrder.TicketNumber, tsOrder), title(), MessageBoxButtons.YesNoCancel);
				if (dialogResult == DialogResult.Cancel) {
					AddLog(tsOrder, LogLevel.Info, "Declined by user");
					_heldOrders.Remove(tsOrder.ID);
					return;
				}
				// The user cancels from the order panel with this order selected; the hold stays
				// until that command is accepted.
				if (dialogResult == DialogResult.Yes) {
					AddLog(tsOrder, LogLevel.Info, "Manual cancel");
					ViewManager.Manager.Activate<AbbreviatedOrderPanel>();
					Hub.Orders.SelectedOrder.Value = tsOrder;
					return;
				}
			}
			// Reached when confirmation is off or the user answered No.
			Client.Orders.CancelOrder(tsOrder.ID);
			AddLog(tsOrder, LogLevel.Info, "Cancel sent");
		}

		/// <summary>
		/// Candidates must pass isFit, match the draft exactly through equals, not be held and have
		/// no pending command. The first such order that is still working is returned at once; if
		/// all candidates are in a final state, the last one seen is returned, and null when there
		/// is none. For example a filled and a working order with identical parameters give the
		/// working one.
		/// </summary>
		private IOrder FindOrder(UIOrderDraft draft, Func<IOrder, bool> isFit) {
			IOrder result = null;
			IOrder resultBackup = null;
			IEnumerable<IOrder> orders = Client.Orders.Get();
			foreach (IOrder order in orders) {
				if (isFit(order)) {
					if (equals(order, draft)) {
						if (!_heldOrders.Contains(order.ID)) {
							if (order.Commands.Pending is null) {
								resultBackup = order;
								if (!order.IsFinalState) {
									result = order;
									break;
								}
							}
						}
					}
				}
			}
			if (result == null && resultBackup != null) {
				result = resultBackup;
			}
			return result;
		}

		/// <summary>
		/// Matches only by comments and by keyEquals, since a modify report carries new price,
		/// quantity or type and cannot match the order's current values. The chosen order is held
		/// and, after optional confirmation, modified directly or opened for manual modification.
		/// </summary>
		private void ReplaceOrder(string orderDescription, string signal, UINewOrderDraft draft) {
			IOrder order = null;
			IOrder orderWithAccount = null;
			IReadOnlyList<IOrder> orders = Client.Orders.Get();
			const int ORDER = 0;
			// Walks from the end of the list toward index 0, so the candidate latest in the list
			// wins.
			for (var ordersIndex = orders.Count - 1; ordersIndex >= ORDER; ordersIndex--) {
				IOrder o = orders[ordersIndex];
				if (o.Comments == signal && keyEquals(o, draft)) {
					if (!_heldOrders.Contains(o.ID)) {
						if (o.Commands.Pending is null) {
							// The first candidate met is kept as a fallback even when it is final;
							// it then reaches the final-state alert below instead of the
							// unknown-order alert.
							if (orderWithAccount is null) {
								orderWithAccount = o;
							}
							if (!o.IsFinalState) {
								order = o;
								break;
							}
						}
					}
				}
			}
			var title = new Func<string>(() => Resources.Localize("AutoX Modify Request"));
			if (order is null) {
				if (orderWithAccount is not null) {
					order = orderWithAccount;
				} else {
					AddLog(LogLevel.Error, "Unknown order");
					MessageDialog.Alert(
						Application.OpenForms[0],
						Resources.Localize("Modify Request for unknown order {0}; {1}", orderDescription, signal),
						title());
					return;
				}
			}
			if (order.IsFinalState) {
				AddLog(order, LogLevel.Error, "Non-working order: {0}", order.CurrentState);
				MessageDialog.Alert(Application.OpenForms[0], Resources.Localize("Modify Request for non-working order: \n{0}; {1}\n{2}: {3}, {4}", orderDescription, signal, order.TicketNumber, order, order.CurrentState), title());
				return;
			}

			// The modify draft keeps the existing order and takes quantity, type, prices and flags
			// from the captured draft.
			var modifyOrderDraft = ConvertToModifyDraft(draft, order);
			var wrongContract = false;
			var draftError = modifyOrderDraft.Validate(Client);
			// An invalid modify is not dropped: the user is told and the order is sent to manual
			// modification below.
			if (draftError.Any()) {
				AddLog(order, LogLevel.Error, "Invalid order parts: {0}", ErrorsToString(draftError));
				MessageDialog.Confirm(Application.OpenForms[0], Resources.Localize("Invalid captured modify request {0}; {1}", orderDescription, signal), title(), false);
				wrongContract = true;
			}

			// Held for the same reason and released the same way as in CancelOrder.
			_heldOrders.Add(order.ID);

			if (Config.Confirmation) {
				DialogResult dialogResult = MessageBox.Show(Resources.Localize("Do you want to modify it manually?\n{0}; {1}\n{2}: {3}", orderDescription, signal, order.TicketNumber, order), title(), MessageBoxButtons.YesNoCancel);
				if (dialogResult == DialogResult.Cancel) {
					AddLog(order, LogLevel.Info, "Declined by user");
					_heldOrders.Remove(order.ID);
					return;
				}
				if (dialogResult == DialogResult.Yes) {
					// Choosing Yes takes the same manual path as an invalid draft.
					wrongContract = true;
				}
			}
			modifyOrderDraft.SubmissionType = ToSubmissionType(Config.Confirmation);
			if (wrongContract) {
				AddLog(order, LogLevel.Info, "Manual modification");
				ViewManager.Manager.Activate<AbbreviatedOrderPanel>();
				Hub.Orders.SelectedOrder.Value = order;
			} else {
				AddLog(order, LogLevel.Info, "Modify sent");
				Client.Orders.ModifyOrder(modifyOrderDraft.ToApiUnsafe());
			}
		}

		private static UIModifyOrderDraft ConvertToModifyDraft(OrderDraft draft, IOrder originalOrder) {
			return CreateModifyOrderDraft(originalOrder, draft.Quantity, draft.Type, draft.Price, draft.Price2, draft.Flags);
		}

		private static UIModifyOrderDraft ConvertToModifyDraft(UIOrderDraft draft, IOrder originalOrder) {
			return CreateModifyOrderDraft(originalOrder, draft.Quantity, draft.Type, draft.Price, draft.Price2, draft.Flags);
		}

		/// <summary>
		/// Builds a modify draft bound to the existing order; fields the caller does not pass keep
		/// what the constructor gives them.
		/// </summary>
		private static UIModifyOrderDraft CreateModifyOrderDraft(IOrder tsOrder, int quantity, OrderType type, double? price,
			double? price2, OrderFlags orderFlags) {
			return new UIModifyOrderDraft(Client, tsOrder) {
					Quantity = quantity,
					Type = type,
					Price = price,
					Price2 = price2,
					Flags = orderFlags
				};
		}

		/// <summary>
		/// When the order has an allocation block, the draft must have a block with the same name;
		/// when it has none, the draft must have none either. Side and contract then decide. For
		/// example an order in block "A" against a draft without a block returns false.
		/// </summary>
		private bool keyEquals(IOrder order, UIOrderDraft draft) {
			if (order.AllocationBlock is not null) {
				var accountSpecMatched = draft.AllocationBlock.Map(ab => ab.Name != order.AllocationBlock.Name).IfNone(true);
				if (accountSpecMatched)
					return false;
			} else if (draft.AllocationBlock.IsSome)
				return false;

			return order.Side == draft.Side
				   && Equals(order.Contract, draft.Contract);
		}

		/// <summary>
		/// Requires key, flags, quantity and comments to match. Type and both prices must also
		/// match, unless the order passed through an "Auto-Update" version handled below.
		/// </summary>
		private bool equals(IOrder order, UIOrderDraft draft) {
			if (keyEquals(order, draft)) {
				if (order.Flags == draft.Flags) {
					if (order.Quantity == draft.Quantity) {
						if (order.Comments == draft.Comments) {
							if (order.Type == draft.Type)
								if (order.Price == draft.Price)
									if (order.Price2 == draft.Price2) {
										return true;
									}

							// if modified sent and then market min tick emulated, hope that this is Auto-Update
							if (order.Commands.Count > 1) {
								// Covers an order first modified to the captured stop or
								// stop-limit and later changed by an "Auto-Update" version into
								// market or limit; the match is then judged on the newest earlier
								// accepted version instead of the current one.
								if ((draft.Type == OrderType.Stop && order.Versions.Current.Type is OrderType.Market or OrderType.Limit) ||
									(draft.Type == OrderType.StopLimit && order.Versions.Current.Type == OrderType.Limit)) {
									if (order.Versions.Current.Comments.StartsWith("Auto-Update")) {
										// the most recent first
										foreach (IVersion v in order.Versions.Reverse()) {
											if (v != order.Versions.Current) {
												// Only the first accepted earlier version counts; if
												// its type or prices differ the search ends and
												// false is returned.
												if (v.Command.State == CommandState.Accepted) {
													if (v.Type != draft.Type)
														break;
													if (v.Price != draft.Price)
														break;
													if (v.Price2 != draft.Price2)
														break;
													return true;
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return false;
		}
		#endregion
		#region Complex order actions
		/// <summary>
		/// With FilledTimeout at zero the conversion runs inside the current message processing;
		/// otherwise it runs after FilledTimeout seconds on a timer, using the order captured now
		/// and re-checking its state then.
		/// </summary>
		private void ConvertToMarket(string orderDescription, string signal, UINewOrderDraft draft, IOrder order) {
			if (Config.FilledTimeout == 0) {
				AddLog(order, LogLevel.Info, "Convert to market-on-filled immediately");
				FindConvertToMarket(orderDescription, signal, draft, order);
				return;
			}
			AddLog(order, LogLevel.Info, "Convert to market-on-filled in {0} secs", Config.FilledTimeout);
			// I have to wait because of  modified and/or desynchronized Trader order
			new TimeoutAction(Config.FilledTimeout * 1000, new SimpleAction(delegate {
				FindConvertToMarket(orderDescription, signal, draft, order);
			}));
		}

		/// <summary>
		/// Alerts for a missing order, logs a final-state order and leaves a market order alone.
		/// Otherwise the order is modified either to market or, with NoMarketCBL, to a stop or
		/// limit price placed past the current market.
		/// </summary>
		private void FindConvertToMarket(string OrderDescription, string Signal, UINewOrderDraft draft, IOrder order) {
			if (order == null) {
				// A delayed run happens after _curTsMessage has been reset, so description and
				// signal are written into the text instead.
				AddLog(LogLevel.Error, Config.FilledTimeout == 0 ? "Unknown order" : "Unknown order: " + OrderDescription + ", " + Signal);
				MessageDialog.Alert(Application.OpenForms[0], Resources.Localize("Filled Report for unknown order {0}; {1}", OrderDescription, Signal), Resources.Localize("AutoX Filled Report"));
				return;
			}
			if (order.IsFinalState) {
				AddLog(order, LogLevel.Error, "Cannot convert to market: order is {0}", order.CurrentState);
				return;
			}
			if (order.Type == OrderType.Market) {
				return;
			}

			if (Config.NoMarketCBL) {
				// Only limit, stop and stop-limit drafts can be priced this way; any other type is
				// logged and left unchanged.
				if (draft.Type is OrderType.StopLimit or OrderType.Stop or OrderType.Limit) {
					PriceResolver.Instance.ResolvePrice(
						draft.Contract,
						c => {
							if (c.CurrentPrice != null) {
								// Buys use the ask moved up, sells the bid moved down, by at least
								// one tick: a buy with ask 100.00, tick 0.25 and TicksDisplaced 0
								// gets 100.25.
								draft.Price = (draft.Side.IsBuySide() ? c.CurrentPrice.AskPrice : c.CurrentPrice.BidPrice)
											  + Math.Max(1, Config.TicksDisplaced) * draft.Contract!.TickSize *
											  (draft.Side.IsBuySide() ? 1 : -1);
								// Types that take two prices get the same value for both.
								if (Client.Orders.Drafts.GetPriceCount(draft.Type) > 1) {
									draft.Price2 = draft.Price;
								}
								Modify(OrderDescription, Signal, draft.ToApiUnsafe(), order);
							} else {
								AddLog(order, LogLevel.Error, "Price cannot be resolved for {0}, market emulation cannot be done for IPE", c.Symbol);
							}
						});
				} else {
					AddLog(order, LogLevel.Error, "Only limit and stop orders are supported from IPE: {0}", draft.Type);
				}
			} else {
				// Without NoMarketCBL the existing order is simply modified to a market order.
				draft.Type = OrderType.Market;
				Modify(OrderDescription, Signal, draft.ToApiUnsafe(), order);
			}
		}

		/// <summary>
		/// Converts to an API modify and either sends it or logs the errors and shows a dialog; the
		/// order itself is not held here.
		/// </summary>
		private void Modify(string orderDescription, string signal, OrderDraft draft, IOrder order) {
			ConvertToModifyDraft(draft, order).ToApiEither(Client).Match(
				md => {
					Client.Orders.ModifyOrder(md);
					AddLog(order, LogLevel.Info, "Market-on-Filled modify is sent");
				},
				errors => {
					AddLog(order, LogLevel.Error, "Invalid order parts: {0}", ErrorsToString(errors));
					MessageDialog.Confirm(Application.OpenForms[0], Resources.Localize("Invalid captured filled report {0}; {1}", orderDescription, signal), Resources.Localize("AutoX Filled Report"), false);
				});
		}
		#endregion

		#region Email processing
		/// <summary>
		/// Replays every queued message in order, ignoring each outcome, then empties the queue; a
		/// message that fails is reported through ProcessException and replay continues.
		/// </summary>
		private void ProcessMessageQueue() {
			if (!MessageQueue.Empty) {
				AddLog(LogLevel.Info, "Pushing queued messages");
				foreach (TSMessage m in MessageQueue) {
					// processing of old messages is a fault-tolerant
					ProcessMessage(m, _ => {
					});
				}
				MessageQueue.Clear();
				AddLog(LogLevel.Info, "Queued messages have been pushed");
			}
		}

		/// <summary>
		/// Builds the draft and dispatches it by report type, then records the signal in history
		/// and calls postAction with whether the handler processed it. Exceptions from either stage
		/// are reported through ProcessException.
		/// </summary>
		private void ProcessMessage(TSMessage message, Action<bool> postAction) {
			try {
				CreateDraft(message, draft => {
					// Set so every AddLog made by the handlers carries this message's workspace,
					// signal, order and symbol; the finally block resets it so later logs do not.
					_curTsMessage = message;
					var processed = false;
					try {
						switch (_curTsMessage.ReportType) {
							case ReportType.Active:
								processed = NewActiveOrder(_curTsMessage, draft);
								break;
							case ReportType.Filled:
								processed = FilledOrder(_curTsMessage, draft);
								break;
							case ReportType.Cancelled:
								processed = CancelOrder(_curTsMessage, draft);
								break;
							case ReportType.Replaced:
								processed = ReplaceOrder(_curTsMessage, draft);
								break;
						}
						// The signal enters history even when the handler returned false.
						Config.AddSignalToHistory(message.Signal);
						postAction(processed);
					} catch (Exception ex) {
						ProcessException(ex);
					} finally {
						_curTsMessage = TSMessage.Empty;
					}
				});
			} catch (Exception ex) {
				ProcessException(ex);
			}
		}

		/// <summary>
		/// Email exceptions show their own text plus the TS order when one is known; any other
		/// exception gets a generic dialog. Both use modeless dialogs and both are logged in full.
		/// </summary>
		private void ProcessException(Exception ex) {
			if (ex is TSEmailException) {
				AddLog(LogLevel.Error, ex.ToString());
				var order_text = string.IsNullOrEmpty(_curTsMessage.TSOrder) ? string.Empty : " (" + _curTsMessage.TSOrder + ")";
				MessageDialog.AlertModelessLocalized(Application.OpenForms[0], "{0}{1}", ex.Message, order_text);
			} else {
				AddLog(LogLevel.Error, ex.ToString());
				MessageDialog.AlertModelessLocalized(Application.OpenForms[0], "Unsuspected error in AutoX email parsing: {0}", ex.Message);
			}
		}

		#region IncomingLetter backlog
		private void SmtpServer_InternalError(string Text) {
			AddLog(LogLevel.Error, Text);
		}

		/// <summary>
		/// Checks sender and subject, ignores empty letters, parses the text and either processes
		/// it now or queues it. The forwarded subject is tagged with the outcome; the finally block
		/// forwards every letter except those processed now, which are forwarded from the
		/// processing callback once the outcome is known.
		/// </summary>
		private async void SmtpServer_IncomingLetter(SmtpCaptureServer.IncomingLetterArg arg) {
			bool forward = true;
			string subject = string.Empty;
			try {
				if (arg.Fields.ContainsKey("SUBJECT")) {
					subject = arg.Fields["SUBJECT"];
				}
				arg.Subject = subject;
				string from = arg.Fields["FROM"].Trim();
				// Accepts the configured sender either bare or wrapped in angle brackets, ignoring
				// case; a missing subject also ignores the letter.
				if ((string.Compare(from, Config.FromField, true) != 0 && string.Compare(from, "<" + Config.FromField + ">", true) != 0)
					|| string.IsNullOrEmpty(subject)) {
					AddLog(LogLevel.Info, "Incorrect FROM or SUBJECT field. Message is ignored: {0}, {1}", from, subject);
					arg.Subject += " - Ignored";
				} else {
					if (arg.Text.Length == 0) {
						AddLog(LogLevel.Info, "Empty message is ignored: {0}, {1}", from, subject);
						arg.Subject += " - Ignored";
					} else {
						try {
							var message = TSMessage.Parse(arg.Text);
							// These report types raise an email exception, caught below so the
							// subject is tagged with the error and a dialog is shown.
							if (message.ReportType == ReportType.Unknown || message.ReportType == ReportType.Alert) {
								throw new TSEmailException("Unsupported message");
							}
							if (message.ReportType == ReportType.Test) {
								// Returning still forwards the letter, since forward remains true
								// for the finally block.
								TestMessage();
								return;
							}
							// Messages are queued whenever the queue is not empty, so a new one
							// cannot overtake messages waiting for replay.
							if (Client.Connection.Aggregate.IsConnected && MessageQueue.Empty) {
								forward = false;
								ProcessMessage(
									message,
									processed => {
										if (!processed) {
											arg.Subject += " - Not processed";
											AddLog(new Log(message, null, $"Ignored: {subject}", LogLevel.Info));
										} else {
											arg.Subject += " - Processed";
										}
										TaskExtensions.FireAndForget(ForwardAttempt(arg, subject));
									});
							} else {
								arg.Subject += " - Queued";
								AddLog(new Log(message, null, "Place to queue", LogLevel.Info));
								MessageQueue.Add(message);
							}
						} catch (Exception ex) {
							arg.Subject += " - Error: " + ex.Message;
							ProcessException(ex);
						}
					}
				}
			} finally {
				if (forward) {
					await ForwardAttempt(arg, subject);
				}
			}
		}

		/// <summary>
		/// With RedirectMessages off nothing is forwarded; otherwise the subject is the tagged one
		/// when AddRedirectComment is set and the original one when not. Forwarding errors are
		/// reported, not rethrown.
		/// </summary>
		private async Task ForwardAttempt(SmtpCaptureServer.IncomingLetterArg arg, string subject) {
			string redirectSubject = Config.RedirectMessages
										 ? Config.AddRedirectComment
											   ? arg.Subject
											   : subject
										 : null;
			try {
				if (redirectSubject != null) {
					await SmtpServer.RedirectAsync(arg.From, arg.To, redirectSubject, arg.Content);
				}
			} catch (Exception ex) {
				ProcessException(ex);
			}
		}
		#endregion

		#region ReportType
		private bool ReplaceOrder(TSMessage message, UINewOrderDraft draft) {
			// Under Market-on-Filled a modify is skipped but still counted as processed, unless
			// the message asks to be sent as market.
			if (Config.SendMode == SendMode.MarketOnFilled && !message.SendAsMarket) {
				AddLog(LogLevel.Info, "Modify is skipped because of Send Mode is Market-on-Filled");
				return true;
			}
			if (draft == null) {
				return false;
			}

 			ReplaceOrder(message.TSOrder, draft.Comments, draft);
			return true;
		}
		private bool CancelOrder(TSMessage message, UINewOrderDraft draft) {
			if (Config.SendMode == SendMode.MarketOnFilled && !message.SendAsMarket) {
				AddLog(LogLevel.Info, "Cancel is skipped because of Send Mode is Market-on-Filled");
				return true;
			}
			if (draft == null) {
				return false;
			}

			// Orders already consumed by a Cancelled report are excluded, so each report consumes
			// a different order.
			IOrder order = FindOrder(draft, o => !_processedCancelled.Contains(o.ID));
			CancelOrder(message.TSOrder, draft.Comments, draft.ToApiUnsafe(), order);
			// The order is untracked and marked whatever CancelOrder decided, including when the
			// user declined.
			if (order != null) {
				_tsWorkingOrders.Remove(order.ID);
				_processedCancelled.Add(order.ID);
			}
			return true;
		}
		private bool FilledOrder(TSMessage message, UINewOrderDraft draft) {
			string tsOrderDescription = message.TSOrder;
			if (draft == null) {
				return false;
			}

			// The order is consumed before the send-mode checks, so even a skipped Filled report
			// uses it up.
			IOrder order = FindOrder(draft, o => !_processedFilled.Contains(o.ID));
			if (order != null) {
				_tsWorkingOrders.Remove(order.ID);
				_processedFilled.Add(order.ID);
			}
			if (draft.Type == OrderType.Market) {
				if (Config.SendMarketOnActive) {
					AddLog(LogLevel.Info, "Filled is skipped: market orders are sent on Active message");
					return true;
				}
			}
			var marketOnFilled = Config.SendMode == SendMode.MarketOnFilled;
			// AS-IS and Convert-on-Filled send a new market order when the original was rejected
			// with "trigger price" in its comments; otherwise AS-IS stops and Convert-on-Filled
			// converts the existing order. In the else branch only Market-on-Filled mode sets the
			// new-order path.
			if (Config.SendMode == SendMode.AsIs || Config.SendMode == SendMode.ConvertOnFilled) {
				if (order != null && order.CurrentState == OrderState.Rejected && order.States.Current.Comments.ToLower().Contains("trigger price")) {
					AddLog(order, LogLevel.Info, "Filled report initiates MARKET order: original order is rejected ({0})", order.States.Current.Comments);
					marketOnFilled = true;
				} else if (Config.SendMode == SendMode.AsIs) {
					AddLog(order, LogLevel.Info, "Filled is skipped: Send Mode is AS-IS");
					return true;
				}
			} else {
				AddLog(LogLevel.Info, "Send MARKET-ON-FILLED order");
			}
			if (marketOnFilled) {
				SendOrder(tsOrderDescription, draft.Comments, draft, message, marketOnFilled);
			} else {
				ConvertToMarket(tsOrderDescription, draft.Comments, draft, order);
			}
			return true;
		}

		private bool NewActiveOrder(TSMessage message, UINewOrderDraft draft) {
			string tsOrderDescription = message.TSOrder;
			if (draft != null) {
				// Under Market-on-Filled an Active report is skipped unless it is a market draft
				// sent as market with SendMarketOnActive on; in every other mode the draft is sent
				// as captured.
				if (!message.SendAsMarket || draft.Type != OrderType.Market || !Config.SendMarketOnActive) {
					if (Config.SendMode == SendMode.MarketOnFilled) {
						AddLog(LogLevel.Info, "Skipped. Corresponding Market-on-Filled order will be send");
						return true;
					}
				}
				SendOrder(tsOrderDescription, draft.Comments, draft, message, false);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Only messages with a positive Minutes value are checked. The key joins signal, TS order,
		/// workspace, the occurrence time aligned to Minutes in sortable format, interval and
		/// report type, so two reports of the same bar count as one; the first one is stored and
		/// later ones return true.
		/// </summary>
		private bool IsDuplicate(TSMessage message, TimeSpan StartTime) {
			if (message.Minutes > 0) {
				DateTime alignedTime = Domain.Common.Tools.AlignTime(message.Occured, message.Minutes, DateTime.Today.AddDays(-1) + StartTime);
				var key = message.Signal + ";" + message.TSOrder + ";" + message.Workspace + ";" + alignedTime.ToString("s") + ";" + message.Interval + ";" + message.ReportType;
				if (_duplicateMessages.ContainsKey(key)) {
					return true;
				} else {
					_duplicateMessages.Add(key, message);
				}
			}
			return false;
		}
		#endregion

		#region Draft creation
		/// <summary>
		/// Every path ends by calling action once: with null when a mapping is missing, the draft
		/// is ignored or the contract is not found, and with the finished draft otherwise. Contract
		/// resolution can go through Lookup, and the draft is filled in inside its callback.
		/// </summary>
		private void CreateDraft(TSMessage message, Action<UINewOrderDraft> action) {
			var success = false;
			try {
				string sWorkspace = message.Workspace;
				string Signal = message.Signal;
				string Interval = message.Interval;
				string[] sOrderFields = message.OrderFields.Clone() as string[];
				if (sOrderFields.Length == 0) {
					throw new TSEmailException("Order description is found");
				}

				var draft = new UINewOrderDraft();

				// An unknown TS side leaves the draft's default side.
				draft.Side = ConvertSide(message.Side).IfNone(draft.Side);
				string sideSignal = string.Empty;
				if (message.Side == TSSide.SellShort) {
					sideSignal = "short";
				} else if (message.Side == TSSide.BuyToCover) {
					sideSignal = "to cover";
				}

				double priceMultiplier = 1, qtyMultiplier = 1;
				ExtendedMapLine extendedMapLine = null;
				string src_contractName = message.Symbol;
				string contractName = null;
				// The extended map picks the account, contract, price and quantity multipliers and
				// the duplicate check from workspace, symbol and interval together.
				if (Config.UseExtendedMap) {
					extendedMapLine = Config.ExtendedMap.Find(sWorkspace, src_contractName, Interval, false);
					if (extendedMapLine == null) {
						// Unmapped combinations return silently; the finally block then passes
						// null.
						return;
					}
					IAccountOrBlock account = Accounts.FindAccount(extendedMapLine.Account);
					// The account must match the mapping's spec exactly; a blank account in the
					// mapping skips silently, a non-blank one that does not match raises.
					if (account == null || account.Spec != extendedMapLine.Account) {
						if (!string.IsNullOrEmpty(extendedMapLine.Account)) {
							throw new TSEmailException("Wrong account in mapping: " + extendedMapLine.Account);
						}
						return;
					}
					Hub.Orders.SetAccount(draft, account);
					contractName = extendedMapLine.GetContract(src_contractName);
					if (contractName == null) {
						return;
					}
					priceMultiplier = extendedMapLine.PriceMultiplier;
					qtyMultiplier = extendedMapLine.QtyMultiplier;

					if (extendedMapLine.CheckDuplicateSignals) {
						if (IsDuplicate(
								message,
								extendedMapLine.DuplicatesBySessionHours ? draft.Contract.StartTime : TimeSpan.Zero)) {
							throw new TSEmailException("Duplicate signal");
						}
					}
				} else {
					// The plain mapping finds the account by workspace and the contract by symbol;
					// only the price multiplier comes from the symbol mapping, so quantity stays
					// unscaled.
					AccountMapping accountMapping = AssignAccount(draft, sWorkspace);
					if (accountMapping == null) {
						return;
					}
					contractName = TransformContract(src_contractName, accountMapping, out SymbolMapping symbolMap);
					if (contractName == null) {
						return;
					}
					priceMultiplier = symbolMap.Multiplier;
				}
				// From here the contract callback is responsible for calling action; any return or
				// throw before this line makes the finally block pass null instead.
				success = true;
				ResolveContract(contractName, contract => {
					if (contract != null) {
						try {
							draft.Contract = contract;
							// The cast truncates: multiplier 0.5 with quantity 3 gives 1.
							draft.Quantity = (int)(qtyMultiplier * message.Qty);
							// MARKET counts only as field 4; LIMIT and STOP are searched from
							// field 5. LIMIT together with STOP raises, and STOP followed by
							// MARKET adds one extra word to skip. With none of these words the
							// draft keeps its default type.
							int mkt_index = FindWord(sOrderFields, 4, "MARKET");
							int limit_index = FindWord(sOrderFields, 5, "LIMIT");
							int stop_index = FindWord(sOrderFields, 5, "STOP");
							var preset_type = sOrderFields[4];
							int extra_words = 1;
							if (mkt_index == 4) {
								draft.Type = OrderType.Market;
							} else if (limit_index > -1) {
								if (stop_index > -1) {
									extra_words++;
									throw new TSEmailException("Stop Limit is not supported");
								}
								draft.Type = OrderType.Limit;
							} else if (stop_index > -1) {
								if (mkt_index > -1) {
									extra_words++;
								}
								draft.Type = OrderType.Stop;
							}
							// The first price is read at field 4 and the second at field 5, both
							// shifted by field5Offset, which also grows by one for each fraction
							// field. For a one-price type without fraction, the offset ends at 1,
							// so the flag is read from field 6.
							int field5Offset = 0;
							int priceCount = Client.Orders.Drafts.GetPriceCount(draft.Type);
							if (priceCount > 0) {
								var price = ParsePrice(sOrderFields, 4, draft.Contract, src_contractName, ref field5Offset);
								draft.Price = RoundPrice(price * priceMultiplier, draft.Contract);
								// field5Offset now equals index of "mkt" or "mit" literal, but may be >0 in case of fractional price
								field5Offset++;
								if (priceCount > 1) {
									price = ParsePrice(sOrderFields, 5, draft.Contract, src_contractName, ref field5Offset);
									draft.Price2 = RoundPrice(price * priceMultiplier, draft.Contract);
									// field5Offset now equals index of "mkt" or "mit" literal, but may be >0 in case of fractional price
									field5Offset++;
								}
							}
							if (extra_words > 1) {
								field5Offset += extra_words - 1; // rare case convert stop to mkt
							}
							var suffix = string.Empty;
							// A single optional flag word may follow; an unknown flag or any
							// further field raises.
							if (sOrderFields.Length > 5 + field5Offset) {
								suffix = sOrderFields[5 + field5Offset];
								try {
									draft.Flags = GFEnum<OrderFlags>.Parse(suffix);
								} catch {
									throw new TSEmailException("Unsupported order flag: " + suffix);
								}
								if (sOrderFields.Length > 6 + field5Offset) {
									throw new TSEmailException("Unsupported order field: " + sOrderFields[6 + field5Offset]);
								}
							}
							// Example comments: signal "S", side SellShort, interval "5 min",
							// symbol "X" give "AutoX: S (short), 5 min, X".
							if (!string.IsNullOrEmpty(sideSignal)) {
								Signal += " (" + sideSignal + ")";
							}
							Signal += ", " + message.Interval; //ADDED time interval to comments (See BRIRETO.Values.Orders.Drafts.ValidComments.Pattern)
							Signal += ", " + message.Symbol;
							draft.Comments = PrefixAutoX + Signal;
							// convert from TS side and type to BRIRETO's once here
							string maps = extendedMapLine?.FindSignalOrderMap(message.Signal);
							// A mapped value of "Ignore" hands over null, so the handler reports
							// the message as not processed; any other value names an order map
							// that may replace side and type.
							if (!string.IsNullOrEmpty(maps)) {
								if (maps == "Ignore") {
									action(null);
									return;
								}
								// use side and type imported from order maps
								NamedOrderMapping.Atom sideType = Config.OrderMap[maps]?.FindMap(new NamedOrderMapping.Atom(draft.Side, draft.Type));
								if (sideType != null) {
									draft.Side = sideType.Side;
									draft.Type = sideType.Type;
								}
							}
							// Sending as market overrides whatever type the maps chose and removes
							// the prices.
							if (message.SendAsMarket) {
								draft.Type = OrderType.Market;
								draft.Price = null;
								draft.Price2 = null;
								draft.ClearExtData();
							}
							if (draft.Contract is not null) {
								draft.Side = draft.Side.WithoutShort();
							}
							action(draft);
						} catch (Exception ex) {
							ProcessException(ex);
						}
					} else {
						// An unresolved contract hands over null.
						action(null);
					}
				});
			} finally {
				if (!success) {
					action(null);
				}
			}
		}

		/// <summary>
		/// Side values not listed give None, leaving the draft's default side.
		/// </summary>
		private static Option<OrderSide> ConvertSide(TSSide tsSide) {
			return tsSide switch {
					TSSide.Buy => OrderSide.Buy,
					TSSide.BuyToCover => OrderSide.BuyToCover,
					TSSide.Sell => OrderSide.Sell,
					TSSide.SellShort => OrderSide.SellShort,
					_ => Prelude.None
				};
		}

		/// <summary>
		/// Contracts already known to the client are used directly; otherwise Lookup resolves the
		/// name, and a result whose symbol differs from the requested name is rejected and passed
		/// on as null.
		/// </summary>
		private void ResolveContract(string contractName, Action<IContract> action) {
			IContract gfContract = Client.Contracts.Get(contractName);
			if (gfContract != null) {
				action(gfContract);
			} else {
				Lookup.ResolveContract(contractName, contractName, _contract=> {
					if (_contract is not null && _contract.Symbol != contractName) {
						// we need to avoid such case, because of results (and contract resolution matches) ordered by symbol!
						_contract = null;
					}
					action(_contract);
				});
			}
		}

		/// <summary>
		/// Reads the price at fieldNum plus offset. An apostrophe form is only accepted for
		/// contracts with negative PriceFormat, and the part after the apostrophe is divided by its
		/// magnitude: "105'16" with format -32 gives 105.5. A plain number may be followed by a
		/// fraction field, read by AddFraction.
		/// </summary>
		private double ParsePrice(string[] sOrderFields, int fieldNum, IContract contract, string tsSymbol, ref int offset) {
			string priceOriginal = sOrderFields[fieldNum + offset];
			double priceDouble = double.NaN;
			int apostropheIndex = priceOriginal.IndexOf("'");
			if (apostropheIndex > -1) {
				if (contract.PriceFormat >= 0) {
					throw new TSEmailException("TORLAFEN symbol '" + contract.Symbol + "' and TS symbol '" + tsSymbol + "' have different price formats");
				}
				if (int.TryParse(priceOriginal.Substring(0, apostropheIndex), out int wholePart) &&
					double.TryParse(priceOriginal.Substring(apostropheIndex + 1), out double fractionPart)) {
					return wholePart + fractionPart / -contract.PriceFormat;
				}
			} else {
				if (double.TryParse(priceOriginal, out priceDouble)) {
					AddFraction(sOrderFields, ref offset, ref priceDouble);
				}
			}
			// NaN remains when neither form parsed, including a malformed apostrophe price.
			if (double.IsNaN(priceDouble)) {
				throw new TSEmailException("Invalid price: " + priceOriginal);
			}
			return priceDouble;
		}

		/// <summary>
		/// Returns the index of the first exact, case-sensitive match at or after start, or -1.
		/// </summary>
		private int FindWord(string[] sOrderFields, int start, string value) {
			for (int i = start; i < sOrderFields.Length; i++) {
				if (sOrderFields[i] == value) {
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Reads the field at 5 plus offset; when it has the form numerator/denominator the value
		/// is added and offset moves past it. A price "100" followed by "1/4" gives 100.25.
		/// </summary>
		private static void AddFraction(string[] sOrderFields, ref int offset, ref double price) {
			string fraction = sOrderFields[5+offset];
			int slashIndex = fraction.IndexOf("/");
			if (slashIndex > -1 && double.TryParse(fraction.Substring(0, slashIndex), out double numerator) &&
				int.TryParse(fraction.Substring(slashIndex + 1), out int denominator)) {
				price += numerator / denominator;
				offset++;
			}
		}

		/// <summary>
		/// Rounds to the nearest tick: 100.13 with tick 0.25 gives 400.52 ticks, rounded to 401, so
		/// 100.25.
		/// </summary>
		private double RoundPrice(double p, IContract contract) {
			return Math.Round(p / contract.TickSize) * contract.TickSize;
		}

		/// <summary>
		/// Doubled backslashes in the workspace are collapsed before lookup. A found mapping is
		/// returned even when its account does not resolve, leaving the draft without an account; a
		/// missing mapping is logged and returns null.
		/// </summary>
		private AccountMapping AssignAccount(UINewOrderDraft draft, string sWorkspace) {
			sWorkspace = sWorkspace.Replace("\\\\", "\\");
			AccountMapping map = Config.FindAccount(sWorkspace);
			if (map is not null) {
				IAccountOrBlock account = Accounts.FindAccount(map.Account);
				if (account is not null && account.Spec == map.Account) {
					Hub.Orders.SetAccount(draft, account);
				}
			} else {
				AddLog(LogLevel.Info, "Unmapped workspace. Order is skipped");
			}
			return map;
		}

		/// <summary>
		/// Symbols starting with "@" map straight to the mapping's continuous contract. Otherwise a
		/// ".D" suffix is removed and, when the last two characters are digits, the first digit is
		/// dropped and the month letter is cut from the stem: "ABCD12" becomes "ABCD2", stem "ABC",
		/// and the result is the mapping's TORLAFEN value plus "D2". Without a symbol mapping null
		/// is returned.
		/// </summary>
		private string TransformContract(string sTSContract, AccountMapping accountMapping, out SymbolMapping symbolMapping) {
			string sFinalContract = sTSContract;
			if (sFinalContract.StartsWith("@")) {
				var symbol = sFinalContract.Substring(1);
				symbolMapping = accountMapping.Find(symbol);
				if (symbolMapping == null) {
					return null;
				}
				sFinalContract = symbolMapping.Continuous;
			} else {
				if (sFinalContract.EndsWith(".D")) {
					sFinalContract = sFinalContract.Substring(0, sFinalContract.Length - 2);
				}
				//Just to make sure MND->MHD
				int year;
				string stem;
				if (sFinalContract.Length > 2 && int.TryParse(sFinalContract.Substring(sFinalContract.Length - 2), out year)) {
					sFinalContract = sFinalContract.Remove(sFinalContract.Length - 2, 1);
					stem = sFinalContract.Substring(0, sFinalContract.Length - 2);
				} else {
					year = -1;
					stem = sFinalContract;
				}
				symbolMapping = accountMapping.Find(stem);
				if (symbolMapping == null) {
					// fuzzy symbols only...
					return null;
				}
				if (year > -1) {
					sFinalContract = symbolMapping.TORLAFEN + sFinalContract.Substring(sFinalContract.Length - 2);
				}
			}
			return sFinalContract;
		}
		#endregion
		#endregion

		#region Help
		/// <summary>
		/// Only confirms to the user that a test letter arrived; nothing is logged or processed.
		/// </summary>
		private void TestMessage() {
			MessageDialog.AlertLocalized(Application.OpenForms[0], "Congratulations! Test message has been received!");
		}
		#endregion

		#region Log
		/// <summary>
		/// The message is formatted with args, and report type, workspace, interval, signal, TS
		/// order and symbol come from _curTsMessage, which is empty outside ProcessMessage.
		/// </summary>
		internal void AddLog(IOrder order, LogLevel level, string message, params object[] args) {
			var instrMessage = string.Format(message, args);
			var log = new Log(_curTsMessage.ReportType, _curTsMessage.Workspace, _curTsMessage.Interval, _curTsMessage.Signal, _curTsMessage.TSOrder, order, instrMessage, level, _curTsMessage.Symbol);
			AddLog(log);
		}

		internal void AddLog(Log log) {
			// The lock serializes file writes, list appends and NewLog calls from timer, server
			// and client callbacks; each entry is flushed so the file stays current.
			lock (this) {
				log.Write(LogWriter);
				LogWriter.Flush();
				Logs.Add(log);
				NewLog?.Invoke(log, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Logs without an order.
		/// </summary>
		internal void AddLog(LogLevel level, string message, params object[] args) {
			AddLog(null, level, message, args);
		}

		/// <summary>
		/// Runs an action once after interval milliseconds on a Windows Forms timer, or at once
		/// when interval is zero or less; the timer is released after its single tick.
		/// </summary>
		private class TimeoutAction {
			private Timer _timer;
			private readonly SimpleAction _action;

			public TimeoutAction(int interval, SimpleAction action) {
				this._action = action;
				if (interval > 0) {
					this._timer = new Timer { Interval = interval };
					this._timer.Tick += Timer_Tick;
					this._timer.Enabled = true;
				} else {
					_action();
				}
			}
			private void Timer_Tick(object sender, EventArgs e) {
				// Disabled before running the action so it cannot tick a second time.
				_timer.Enabled = false;
				// note this is not exactly correct dispose timing
				try {
					_action();
				} finally {
					_timer.Tick -= Timer_Tick;
					_timer.Dispose();
					_timer = null;
				}
			}
		}

		private delegate void SimpleAction();

		/// <summary>
		/// Names the file after the executable and the current day in the app's local data folder,
		/// ending in ".ts.log". When opening fails, numbers 1 to 99 are appended in turn; an
		/// existing file with the chosen name is overwritten.
		/// </summary>
		private StreamWriter LogWriter {
			get {
				if (_logWriter == null) {
					string sFileName =
						FolderInfo.AppLocalDataFolder + Path.GetFileNameWithoutExtension(Application.ExecutablePath) +
						DateTime.Today.ToString("yyyyMMdd");
					for (int i = 0; i < 100; i++) {
						try {
							string sFileNameI = sFileName + ".ts.log";
							if (i > 0) {
								sFileNameI += i.ToString();
							}
							_logWriter = new StreamWriter(sFileNameI, false);
							break;
						} catch {
							continue;
						}
					}
				}
				return _logWriter;
			}
		}
		#endregion
	}
}
