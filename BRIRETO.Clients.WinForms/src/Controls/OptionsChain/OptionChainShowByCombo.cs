/*
 * Combo of option chain builders that, only at run time and not in the designer, fills its items
 * when the control is created and selects the first one.
 */
using System;
using BRIRETO.Api.Contracts;
using BRIRETO.WinForms.ExtCombo;

namespace BRIRETO.Clients.WinForms.Controls.OptionsChain
{
  public class OptionChainShowByCombo : ExtCombo<IOptionChainBuilder>
  {
    public Func<IContract, ExpDateTime> ExpirationDateCreator;

    protected override void OnCreateControl()
    {
      base.OnCreateControl();
      if (!DesignMode)
      {
        FillItems();
        SelectedIndex = 0;
      }
    }
  }
}
