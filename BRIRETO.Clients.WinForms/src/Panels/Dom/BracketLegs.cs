/*
 * The values combine bitwise, so Both equals 3 (Stop 1 | Limit 2) and None, at 0, is the empty
 * set.
 */
using System;

namespace BRIRETO.Clients.WinForms.Panels.Dom {
  [Flags]
  public enum BracketLegs {
    None = 0, Stop = 1, Limit = 2, Both = Stop | Limit
  }
}
