/*
 * Log severity levels; Verbose, Info, Warning, Error and Critical share the values of Dbg, Inf,
 * Wrn, Err and Crt, so each pair compares equal.
 */
namespace BRIRETO.Domain.Common.Logging
{
    public enum Severity
    {
        N_A = 0,
        Prf,
        Dbg,
        Inf,
        Wrn,
        Err,
        Crt,
        Highlight,
        Fatal,
        Quiet,
        Verbose = Dbg,
        Info = Inf,
        Warning = Wrn,
        Error = Err,
        Critical = Crt,
    }
}
