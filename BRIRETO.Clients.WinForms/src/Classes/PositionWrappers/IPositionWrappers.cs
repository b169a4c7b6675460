/*
 * A collection of position wrappers that can be enumerated, or searched either by contract or by
 * API position.
 */
using System.Collections;
using System.Collections.Generic;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Positions;

namespace BRIRETO.Clients.WinForms.Classes.PositionWrappers
{
	public interface IPositionWrappers : IEnumerable<IPositionWrapper>
	{
		IPositionWrapper GetPosition(IContract contract);
		IPositionWrapper GetPosition(IPosition position);
	}
}
