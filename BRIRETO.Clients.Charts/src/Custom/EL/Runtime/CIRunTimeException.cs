/*
 * Exception type for errors raised while running custom indicator code.
 */
using System;

namespace BRIRETO.Clients.Charts.Custom.EL.Runtime;

public class CIRunTimeException : Exception {
    public CIRunTimeException(string text) : base(text) { }
}
