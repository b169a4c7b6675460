/*
 * Enum combo for OptionChainRange whose selection is set to Near each time the control is created,
 * after the base creation has run.
 */
using BRIRETO.WinForms.ExtCombo;
using BRIRETO.WinForms.ExtList.Formats;

namespace BRIRETO.Clients.WinForms.Controls.OptionsChain
{
  public class OptionChainRangeCombo : EnumExtCombo<OptionChainRange>
  {
    public OptionChainRangeCombo()
      : base(new EnumFormatter<OptionChainRange>())
    {
    }

    protected override void OnCreateControl()
    {
      base.OnCreateControl();
      SelectedValue = OptionChainRange.Near;
    }
  }
}
