/*
 * Order lifecycle states, implicitly numbered 0–9 in declaration order, with Unknown pinned at 99.
 * Because Accepted comes first it is 0, the value of any unset field, while Initialized is 3, so
 * code that needs a fresh order state must set it explicitly.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

public enum OrderState
{
	/// <summary>
	/// An order state of "Accepted" should be interpreted as meaning:
	/// the order has been submitted to the server, and an acknowledgement
	/// from the server has been received, but the order has not yet been
	/// queued for execution.
	/// </summary>
	Accepted,

	/// <summary>
	/// An order is "Cancelled" when it has been confirmed as successfully cancelled.
	/// </summary>
	Cancelled,

	/// <summary>
	/// An order is "Filled" when all of its quantity has been filled, and nothing
	/// is outstanding.
	/// </summary>
	Filled,

	/// <summary>
	/// An order is "Initialized" when in the client's memory and has never been
	/// submitted using one of the NinjaTrader Order methods. For example, all
	/// cancels are "applied" to initialized orders until they are mapped to orders
	/// or recognized as indistinct.
	/// </summary>
	Initialized,

	/// <summary>
	/// An order is in the "PartFilled" state when some part of its quantity has
	/// been filled, but some amount is still outstanding.
	/// </summary>
	PartFilled,

	/// <summary>
	/// An order in a temporary "pending" state is expected to move
	/// from that state in the near future. For a pending cancel, the
	/// state may move to either "Cancelled" or "ChangeSubmitted".
	/// </summary>
	PendingCancel,

	/// <summary>
	/// PendingChange, PendingSubmit, Rejected and Working continue as 6 through 9.
	/// </summary>
	PendingChange,

	PendingSubmit,

	Rejected,

	Working,

	/// <summary>
	/// Pinned at 99, so states appended after Working take 10 onward without colliding with it.
	/// </summary>
	Unknown = 99
}
