/*
 * Holds pending trade signal messages and merges incoming cancel, replace and fill reports into a
 * matching message already in the list. A report is appended only when no merge absorbs it. Add
 * picks a handler by report type. Each handler finds its match with FindRelated, which returns the
 * first message for which IsSameOrder is true, and logs through CaptureManager. Removals go
 * through the hiding Remove so that each one raises Removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BRIRETO.Api.Orders;

namespace BRIRETO.Clients.AutoX.TS
{
	/// <summary>
	/// represents collection of <see cref="TSMessage"/>s arranged by WL client
	/// </summary>
	public class TSMessageQueue : List<TSMessage>
	{
		/// <summary>
		/// occurs when new message is added
		/// </summary>
		public event EventHandler Added;
		/// <summary>
		/// occurs when message is removed
		/// </summary>
		public event EventHandler Removed;
		/// <summary>
		/// occurs when message is changed
		/// </summary>
		public event EventHandler Changed;

		/// <summary>
		/// add new message to queue while checking if related message exists in queue
		/// </summary>
		public void Add(TSMessage msg)
		{
			// a. if message is Cancelled, Replaced or Filled, try to find related order in queue
			switch (msg.ReportType)
			{
				case ReportType.Cancelled:
					// The cancel is dropped only when the matched message was Active. Otherwise
					// the match is removed and the cancel itself is queued.
					if (CancelInQueue(msg)) return;
					break;
				case ReportType.Replaced:
					// ReplaceInQueue always returns false, so a replace report is always queued.
					if (ReplaceInQueue(msg)) return;
					break;
				case ReportType.Filled:
					// A fill with an exact match is always absorbed. A fill without a match is
					// queued as is.
					if (FillInQueue(msg)) return;
					break;
			}

			// b. no related order was fount - add new message
			base.Add(msg);
			if (Added != null) Added(msg, EventArgs.Empty);
		}

		private void RaiseChanged(TSMessage msg)
		{
			if (Changed != null) Changed(msg, EventArgs.Empty);
		}

		private bool FillInQueue(TSMessage msg)
		{
			TSMessage related = FindRelated(msg, true);
			if (related != null)
			{
				// 1. convert to market
				related.SendAsMarket = true;

				TSMessage opposite = null;
				// Only an Active match is paired with an opposite message that is already marked
				// SendAsMarket and is also Active.
				if (related.ReportType == ReportType.Active) 
					opposite = FindFilledOpposite(related);
				// 2. if related message has counter Filled message remove both messages (signal is closed by oposite)
				if (opposite != null)
				{
					// Both messages leave the queue, each raising Removed, and the fill report is
					// never queued.
					Remove(related);
					Remove(opposite);
					CaptureManager.Instance.AddLog(new Log(related, null
						, string.Format("Order is closed by counter order ({0}, {1})", opposite.TSOrder, opposite.Signal)
						, LogLevel.Info));
				}
				else
				{
					CaptureManager.Instance.AddLog(new Log(related, null, "Order converted to MKT inside queue", LogLevel.Info));
					// The match stays in the queue, now flagged to be sent as market.
					RaiseChanged(related);
				}

				return true;
			}
			return false;
		}

		private bool ReplaceInQueue(TSMessage msg)
		{
			TSMessage related = FindRelated(msg, false);
			if (related != null)
			{
				Remove(related);
				// The replacement takes over the removed message's report type. For example,
				// replacing an Active message queues the replacement as Active rather than
				// Replaced.
				msg.ReportType = related.ReportType;
				CaptureManager.Instance.AddLog(new Log(related, null, "Order replaced inside queue", LogLevel.Info));
			}
			return false;
		}

		private bool CancelInQueue(TSMessage msg)
		{
			TSMessage related = FindRelated(msg, true);
			if (related != null)
			{
				Remove(related);				
				CaptureManager.Instance.AddLog(new Log(related, null, "Order cancelled inside queue", LogLevel.Info));
				return related.ReportType == ReportType.Active;
			}
			return false;
		}

		/// <summary>
		/// find first message in queue that is related to passed message
		/// </summary>
		private TSMessage FindRelated(TSMessage msg, bool exact)
		{
			return this.FirstOrDefault(m => m.IsSameOrder(msg, exact));
		}

		/// <summary>
		/// find opposite message in queue that was filled and is related to passed message
		/// </summary>
		private TSMessage FindFilledOpposite(TSMessage msg)
		{
			return this.FirstOrDefault(m => m.SendAsMarket && m.ReportType == ReportType.Active && m.IsOppositeOrder(msg));
		}

		/// <summary>
		/// remove message from queue and raise Removed event
		/// </summary>
		public new void Remove(TSMessage msg)
		{
			// Removed fires only when the item was actually in the list, so removing a missing
			// message raises nothing.
			if (base.Remove(msg) && Removed != null) Removed(msg, EventArgs.Empty);
		}

		public new void Clear()
		{
			// Walking backward keeps the indexes valid while items are removed, and each removal
			// raises Removed.
			for (int i = Count - 1; i >= 0; i--)
				Remove(this[i]);
		}

		public bool Empty
		{
			get { return Count == 0; }
		}
	}
}
