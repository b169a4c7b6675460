/*
 * Holds a fixed GUID string as a compile-time constant, which the compiler inlines into every
 * caller.
 */
namespace BRIRETO.Clients.WinForms.Values {
  public static class UUID {
    public const string TORLAFEN = "3601AE3E-1A73-4243-8D85-9A91A4992DB4";

  }
}
