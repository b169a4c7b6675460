/*
 * Splits a snapshot notification for one contract into a subscribe side, ISnapshotEvent, and a
 * raise side, IRaiseSnapshotEvent.
 */
using BRIRETO.Api.Contracts;

namespace BRIRETO.Clients.WinForms.Classes
{
	public delegate void SnapshotEvent(IContract contract);

	public interface ISnapshotEvent
	{
		event SnapshotEvent Snapshot;
	}

	public interface IRaiseSnapshotEvent
	{
		void Raise(IContract contract);
	}
}
