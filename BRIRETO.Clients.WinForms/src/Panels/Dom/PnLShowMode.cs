/*
 * Profit-and-loss display choices; the TypeConverter attribute routes conversion of these values
 * to text through LocalizedEnumConverter.
 */
using System.ComponentModel;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Panels.Dom {
  [TypeConverter(typeof(LocalizedEnumConverter))]
  public enum PnLShowMode {
    Currency, Points, Ticks, Hide 
  }
}
