/*
 * Enum combo for BracketPriceType that raises AfterCreated once base control creation is done.
 * Handlers receive null for both sender and arguments.
 */
using System;
using BRIRETO.Clients.WinForms.Panels.Dom;
using BRIRETO.WinForms.ExtCombo;
using BRIRETO.WinForms.ExtList.Formats;

namespace BRIRETO.Clients.WinForms.Controls.Selectors
{
  public class BracketPriceTypeCombo : EnumExtCombo<BracketPriceType>
  {
    public BracketPriceTypeCombo()
      : base(new EnumFormatter<BracketPriceType>())
    {
    }

    public event EventHandler AfterCreated;
    protected override void OnCreateControl()
    {
      base.OnCreateControl();
      AfterCreated?.Invoke(null, null);

    }
  }
}
