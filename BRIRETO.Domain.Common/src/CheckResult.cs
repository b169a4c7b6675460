/*
 * Carries the outcome of a check: IsOK, plus a message when it failed. The & operators chain
 * checks so that the first failure wins and later checks are skipped.
 */
using System;

namespace BRIRETO.Domain.Common
{
    public struct CheckResult
    {
        public bool IsOK;
        public string DeclineMessage;

        public static readonly CheckResult Success = new CheckResult { IsOK = true };

        public static CheckResult Fail(string msg)
        {
            return new CheckResult { DeclineMessage = msg, IsOK = false };
        }

        public static CheckResult Fail(string msg, params object[] args)
        {
            return Fail(string.Format(msg, args));
        }

        public static CheckResult operator &(CheckResult first, CheckResult second)
        {
            return first.IsOK ? second : first;
        }

        /// <summary>
        /// The second check runs lazily, only when the first one passed.
        /// </summary>
        public static CheckResult operator &(CheckResult first, Func<CheckResult> second)
        {
            return first.IsOK ? second() : first;
        }

        public override string ToString()
        {
            return IsOK ? "OK" : DeclineMessage;
        }
    }
}
