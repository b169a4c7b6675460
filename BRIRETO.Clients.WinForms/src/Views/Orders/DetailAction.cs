/*
 * Kinds of order-detail actions, with Unknown at value zero; LocalizedEnumConverter handles their
 * conversion to text.
 */
using System.ComponentModel;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Views.Orders {
  [TypeConverter(typeof(LocalizedEnumConverter))]
  public enum DetailAction {
    Unknown,
    Create,
    Fill,
    Modify,
    Cancel,
    State
  }
}
