/*
 * Enum combo for OptionChainType. InitialValue starts as CallsPuts and is applied as the selection
 * on control creation, so setting it beforehand changes the starting choice.
 */
using BRIRETO.WinForms.ExtCombo;
using BRIRETO.WinForms.ExtList.Formats;

namespace BRIRETO.Clients.WinForms.Controls.OptionsChain
{
  public class OptionChainTypeCombo : EnumExtCombo<OptionChainType>
  {
    public OptionChainTypeCombo()
      : base(new EnumFormatter<OptionChainType>())
    {
      InitialValue = OptionChainType.CallsPuts;
    }

    public OptionChainType InitialValue { get; set; }

    protected override void OnCreateControl()
    {
      base.OnCreateControl();
      SelectedValue = InitialValue;
    }
  }
}
