/*
 * Liquidates each account of a signal's balance group. For each account it asks the position
 * closer which positions to close and records them in a static per-account table as pending. It
 * then closes each position with a completion callback. Each callback clears its position's flag,
 * and the last one locks the account, removes the table entry and may charge liquidation fees. An
 * account that already has an entry is logged as an error and skipped.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Collections.Dictionaries;
using BRIRETO.Domain.Common.Logging;
using BRIRETO.Domain.Liquidation.Data;

namespace BRIRETO.Domain.Liquidation.Actions
{
    public class LiquidateSignalAction : SignalAction
    {
        #region Constructors

        public LiquidateSignalAction(ISignal signal, IAccountLocker locker, IChargeFees feeCharger,
            IClosePosition closePosition) : base(signal)
        {
            _locker = locker;
            _feeCharger = feeCharger;
            _closePosition = closePosition;
        }

        #endregion

        /// <summary>
        /// Static, so all instances share this table; an entry lasts from the start of an account's
        /// liquidation until its last close completes or ClearLiquidation removes it.
        /// </summary>
        private static readonly SafeDictionary< IAccount, SafeDictionary<IPosition, bool> > Liquidations = new SafeDictionary< IAccount, SafeDictionary<IPosition, bool> >();

        private readonly IAccountLocker _locker;
        private readonly IChargeFees _feeCharger;
        private readonly IClosePosition _closePosition;

        /// <summary>
        /// When false, positions are still closed but no account is locked and no fees are charged.
        /// </summary>
        public bool Lock { get; set; } = true;

        public bool Compliance { get; set; }

        public bool FinalLock { get; set; } = true;

        public override void Execute()
        {
            Log.WriteLine($"Liquidation process for signal #{Signal.ID} is starting");
            foreach (var account in Accounts)
                CloseAccount(account, $"Signal #{Signal.ID}", Compliance, FinalLock);
        }

        private void CloseAccount(IAccount account, string comment, bool compliance, bool finalLock)
        {
            // GetPositions runs before TryAdd even when the account is already present; a null
            // result from TryAdd is taken to mean the entry was newly added.
            if (Liquidations.TryAdd(account, new SafeDictionary<IPosition, bool>(_closePosition
                .GetPositions(account.Positions, account)
                .ToDictionary(p => p, p => true))) == null)
            {
                // With nothing to close, the entry is removed and the account locked at once; fees
                // are never charged on this path.
                if (Liquidations[account].Count == 0)
                {
                    Liquidations.Extract(account);
                    LockAccount(account, comment, compliance, finalLock);
                    return;
                }

                // Each close reports back through OnPositionClosed, and the account finishes only
                // when the last pending position does.
                foreach (var position in Liquidations[account].Keys)
                    _closePosition.Close(position, andCancelOrders: true, isAdmin: true,
                        onComplete: closedPosition => OnPositionClosed(account, closedPosition, comment, compliance, finalLock));
            }
            else
                Log.WriteLine(Severity.Error, $"Account {account} is already being liquidated");
        }

        private void OnPositionClosed(IAccount account, IPosition position, string comment, bool compliance,
            bool finalLock)
        {
            // True means the close is still pending, so false marks this position done.
            Liquidations[account][position] = false;

            // Any pending position means another callback will finish the account, so only the
            // last callback proceeds.
            if (Liquidations[account].CopyValues.Any(p => p))
                return;

            LockAccount(account, comment, compliance, finalLock);

            // Extract removes the entry and returns every position of this liquidation, which
            // becomes the basis for the fees.
            var liquidatedPositions = Liquidations.Extract(account);

            // Fees are charged only when both the instance Lock flag and the final-lock flag are
            // set.
            if (!Lock || !finalLock)
                return;

            _feeCharger.ChargeLiquidationFees(account.Root, liquidatedPositions.Keys);
        }

        private void LockAccount(IAccount account, string comment, bool compliance, bool finalLock)
        {
            if (Lock)
            {
                Log.WriteLine($"Account locked: {account.ID} due to {comment}");
                _locker.Lock(account.Root.Yield(), finalLock, compliance, comment);
            }
        }

        /// <summary>
        /// Removing the entry lets a later signal liquidate the account again, since CloseAccount
        /// rejects only accounts still in the table.
        /// </summary>
        public static bool ClearLiquidation(IAccount account)
        {
            return Liquidations.Remove(account);
        }

        /// <summary>
        /// A snapshot listing, for each account, only the positions whose close has not completed
        /// yet.
        /// </summary>
        public static Dictionary<IAccount, List<IPosition>> ActiveLiquidations()
        {
            return Liquidations.CopyDictionary()
                .ToDictionary(l => l.Key, l => l.Value.CopyDictionary().Where(kvp => kvp.Value).Select(kvp => kvp.Key).ToList());
        }
    }
}
