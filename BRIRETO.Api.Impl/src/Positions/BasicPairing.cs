/*
 * Turns an ordered stream of signed fills for one contract into positions, each of which runs from
 * flat back to flat. For each fill it takes the contract's open position from the
 * DetailedPositionList, creating and registering one when none is open, and then either grows that
 * position or offsets the fill against the position's earlier fills. Fills left unmatched after
 * offsetting seed a new open position. The list's open-position entry is the shared state: it is
 * removed once net volume reaches zero, so the next fill starts a new position.
 */
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Options;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Api.Impl.Positions
{
	static class BasicPairing
	{
		/// <summary>
		/// Pair multiple fills to positions as they are being opened and closed.
		/// </summary>
		public static IList<Position> Pair(
			DetailedPositionList detailedPositionList, Contract contract, Func<OptionsPLCalculationMode> getPLMode, IEnumerable<PositionFill> fills)
		{
			// The factory builds each new position for the list's account and passes the P/L mode
			// getter through.
			return Pair(
				detailedPositionList, contract, () => new Position(detailedPositionList.Account, contract, true, getPLMode), fills);

		}

		private static IList<Position> Pair(
			DetailedPositionList detailedPositionList, Contract contract, Func<Position> createOpenPosition, IEnumerable<PositionFill> orderedfills)
		{
			List<Position> result = new List<Position>();
			// Zero-quantity fills are dropped because they can neither open nor offset anything.
			var fills = orderedfills.Where(fill => fill.Quantity != 0);
			foreach (var fill in fills)
			{
				var openPosition = detailedPositionList.LookupOpenPosition(contract).IfNone(
						() => SetNewOpenPosition(detailedPositionList, contract, createOpenPosition));

				// A carried-over previous position moves the cut-off to its timestamp.
				var prevPosFill = fill as PrevPositionFill;
				if (prevPosFill != null)
					openPosition.CutOff = prevPosFill.SourcePreviousPosition.Timestamp;

				var fillPosFill = fill as FillPositionFill;
				// Real fills that are not after the cut-off are skipped, and every other fill kind
				// passes. The position is then not added to the result.
				var continueWithFill = fillPosFill == null || openPosition.IsAfterCutOff(fillPosFill.SourceFill);
				if (!continueWithFill)
					continue;

				// A position is added once for each fill that touches it, so the result can hold
				// the same position several times.
				result.Add(openPosition);
				var residualFills = AddDetailedFill(openPosition, fill);

				// A flat position stops being the open one, and the next fill creates a fresh
				// position through the lookup above.
				if (openPosition.Net.Volume == 0)
				{
					detailedPositionList.RemoveOpenPosition(contract);
				}

				if (residualFills.Count > 0)
				{
					var newOpenPosition = SetNewOpenPosition(detailedPositionList, contract, createOpenPosition);
					newOpenPosition.RecalcPosition(residualFills);
					result.Add(newOpenPosition);
				}
			}
			return result;
		}

		/// <summary>
		/// Example: the open fills are +3 and +2 and the new fill is -4. The +3 fill is consumed
		/// whole, and the +2 fill is split into 1 matched and 1 residual. The position is
		/// recalculated from [+3, +1, -4], and [+1] is returned. With a new fill of -7, both old
		/// fills are consumed, the new fill keeps -5, and -2 is returned.
		/// </summary>
		private static IReadOnlyList<PositionFill> AddDetailedFill(Position openPosition, PositionFill newFill)
		{
			// The fill simply extends the position when the position has no volume or when the
			// fill has the same sign as the net volume.
			var isNewPosStart = openPosition.Long.Volume + openPosition.Short.Volume == 0
				|| Math.Sign(openPosition.Net.Volume) == Math.Sign(newFill.Quantity);
			if (isNewPosStart)
			{
				openPosition.AddFill(newFill);
				// set the avg price as it is. We do not wanna calculate it for just opened positions - PLI-1796
				openPosition.PreCalculateAverage(true);
				return new List<PositionFill>();
			}

			var existingFills = new List<PositionFill>();
			var residualFills = new List<PositionFill>();
			int processedFillQty = 0;
			bool complete = false;
			foreach (var posFill in openPosition.Fills)
			{
				if (complete)
				{
					residualFills.Add(posFill);
				}
				else if (posFill.AbsQuantity <= newFill.AbsQuantity - processedFillQty)
				{
					// An exact match finishes the matching, so every later fill goes to the
					// residual list.
					complete = posFill.AbsQuantity == newFill.AbsQuantity - processedFillQty;
					existingFills.Add(posFill);
					processedFillQty += posFill.AbsQuantity;
				}
				else
				{
					// Split leaves the matched part on the existing fill and returns the
					// remainder.
					var newResidualFill = posFill.Split(newFill.AbsQuantity - processedFillQty);
					existingFills.Add(posFill);
					residualFills.Add(newResidualFill);
					processedFillQty = newFill.AbsQuantity;
					complete = true;
				}
			}
			// The new fill outsizes everything open, so its excess becomes residual.
			if (processedFillQty < newFill.AbsQuantity)
			{
				residualFills.Add(newFill.Split(processedFillQty));
			}
			existingFills.Add(newFill);

			openPosition.RecalcPosition(existingFills);

			return residualFills;
		}

		/// <summary>
		/// The new position is appended to the contract's history first and only then marked as the
		/// open one.
		/// </summary>
		private static Position SetNewOpenPosition(
			DetailedPositionList detailedPositionList, Contract contract, Func<Position> createOpenPosition)
		{
			var newOpenPosition = createOpenPosition();
			detailedPositionList.AddPosition(contract, newOpenPosition);
			detailedPositionList.SetOpenPosition(newOpenPosition);
			return newOpenPosition;
		}
	}
}
