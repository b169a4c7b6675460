/*
 * Immutable subscription time span with optional start, end and amount plus a continuity mode. An
 * undefined Continuity value throws InvalidEnumArgumentException, while the nullable values are
 * stored without checks.
 */
using System;
using System.ComponentModel;

namespace BRIRETO.Api.Subscriptions
{
    public sealed class Duration
    {
        public Duration(DateTime? start, DateTime? end, int? amount, Continuity continuity)
        {
            if (!GFEnum.IsDefined(continuity))
                throw new InvalidEnumArgumentException(nameof(continuity), (int)continuity, typeof(Continuity));

            Start = start;
            End = end;
            Amount = amount;
            Continuity = continuity;
        }

        public DateTime? Start { get; }
        public DateTime? End { get; }
        public int? Amount { get; }

        public Continuity Continuity { get; }
    }
}
