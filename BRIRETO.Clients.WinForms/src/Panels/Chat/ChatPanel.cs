/*
 * Chat panel for sending and showing text messages through a ChatPanelPresenter, building on
 * MessagingPanel's destination list (lbDest), message box (tbMessage) and message log.
 * SetPresenter must run before the panel is shown, because OnShow, OnHide, destination building
 * and sending all use _presenter. Submit picks a send path from the selected destination and
 * echoes the text into the log, while GetDestinations fills that same list. IsSupervisor is false
 * here, so this class only lists users, and subclasses that override it also get the broadcast,
 * emergency and server entries.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using BRIRETO.WinForms.Classes;
using BRIRETO.Api.Messaging.Chat;
using BRIRETO.SimpleInjector;
using BRIRETO.Api.Users;
using BRIRETO.WinForms.Docking;

namespace BRIRETO.Clients.WinForms.Panels.Chat
{
	public class ChatPanel : MessagingPanel, IChatPanelView, IView<ChatPanelPresenter>
	{
		/// <summary>
		/// Name of the destination entry whose text is sent as a raw server command; Submit and
		/// GetDestinations compare list items against it by string.
		/// </summary>
		private const string AdminName = "SERVER";
		private ChatPanelPresenter _presenter;
		
		/// <summary>
		/// The panel header is set to the localized "Chat" text.
		/// </summary>
		public ChatPanel()
		{
			HeaderText = Resources.Localize("Chat");
		}
		
		protected override bool IsReadOnly => false;

		public bool IsLoggedInAsAdmin => _presenter.IsAdmin;

		protected virtual bool IsSupervisor => false;

		/// <summary>
		/// The view attaches to the presenter before the base class shows the panel.
		/// </summary>
		protected override void OnShow()
		{
			_presenter.Attach(this);
			base.OnShow();
		}

		protected override void OnHide()
		{
			_presenter.Detach();
			base.OnHide();
		}

		public void SetPresenter(ChatPanelPresenter presenter)
		{
			_presenter = presenter;
		}

		/// <summary>
		/// Incoming messages are labelled with the sender, outgoing ones with the recipient.
		/// </summary>
		public void AddIncomingMessage(ChatMessage message)
		{
			AddMessage(message.FromUser.Name, message.Message, false);
		}

		public void AddOutgoingMessage(ChatMessage message)
		{
			AddMessage(message.ToUser.Name, message.Message, true);
		}

		public void AddOutgoingMessage(User user, string message)
		{
			AddMessage(user, message, true);
		}

		/// <summary>
		/// All three public adders format the same way: "hi" becomes ":hi\n", drawn in blue and
		/// stamped with the local time.
		/// </summary>
		private void AddMessage(object source, string message, bool isOutgoing)
		{
			AddMessage(source, ":" + message + "\n", isOutgoing, Color.Blue, DateTime.Now);
		}

		/// <summary>
		/// Destinations are matched by ToString, so only an item that is not one of the three
		/// special strings reaches the User cast. OnMessageSubmitting can cancel the send before
		/// anything goes out.
		/// </summary>
		protected override void Submit()
		{
			if (lbDest.SelectedItem == null)
				return;

			if (!OnMessageSubmitting(lbDest.SelectedItem.ToString()))
				return;

			if (lbDest.SelectedItem.ToString() == ToAll)
			{
				_presenter.SendToAll(tbMessage.Text);
				AddMessage(ToAll, tbMessage.Text, true);
			}
			else if (lbDest.SelectedItem.ToString() == ToEmergency)
			{
				// The emergency text is sent only when logged in as admin. It goes out as a
				// command with a "broadcast ALERT: " prefix, so "fire" is sent as "broadcast
				// ALERT: fire".
				if (IsLoggedInAsAdmin)
				{
					_presenter.SendCommand("broadcast ALERT: " + tbMessage.Text);
					AddMessage(ToEmergency, tbMessage.Text, true);
				}
			}
			else if (lbDest.SelectedItem.ToString() == AdminName)
			{
				_presenter.SendCommand(tbMessage.Text);
				AddMessage(AdminName, tbMessage.Text, true);
			}
			else
			{
				var user = (User)lbDest.SelectedItem;
				_presenter.SendMessage(user.ID, tbMessage.Text);
				AddMessage(user.ToString(), tbMessage.Text, true);
			}

			base.Submit();
		}

		/// <summary>
		/// The order is broadcast (supervisor and connected), then emergency (also admin), then
		/// SERVER (supervisor and admin, even when not connected), then the presenter's users.
		/// </summary>
		protected override IReadOnlyList<object> GetDestinations()
		{
			var dests = new List<object>();
			if (IsSupervisor && _presenter.IsConnected)
			{
				dests.Add(ToAll);
				if (IsLoggedInAsAdmin)
				{
					dests.Add(ToEmergency);
				}
			}

			if (IsSupervisor && IsLoggedInAsAdmin)
			{
				dests.Add(AdminName);
			}

			foreach (var ud in _presenter.GetUserDests()) dests.Add(ud);

			return dests;
		}

		/// <summary>
		/// An open SingleChatPanel for the same receiver is reused, and a new one is created only
		/// when none matches.
		/// </summary>
		protected override SingleMessagingPanel GetSingleChatPanel(string receiver)
		{
			return ViewManager.Manager.GetPanels<SingleChatPanel>().Find(panel => panel.Receiver == receiver)
				  .IfNone(() => (SingleChatPanel)CreateSingleMessagingPanel(receiver));
		}

		protected override string GetReceiver()
		{
			var receiver = lbDest.SelectedItem;
			if (receiver.ToString() == ToAll) return ToAll;
			if (receiver.ToString() == ToEmergency) return ToEmergency;
			return receiver.ToString();
		}

		protected override SingleMessagingPanel CreateSingleMessagingPanel(string receiver)
		{
			return _presenter.CreateSingleChatPanel(receiver);
		}
	}
}
