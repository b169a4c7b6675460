/*
 * Combines a contract selector and a price bar view. Most of the public properties pass straight
 * through to one of these two controls. When the selection changes, the bar view is reset for the
 * new contract and refreshed, and then SelectedContractChanged is raised.
 */
using System;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;

namespace BRIRETO.Clients.WinForms.Controls
{
  /// <summary>
  /// Contains contract selector and contract price bar
  /// </summary>
  public partial class TodaysActivity : UserControl
  {
    public TodaysActivity()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Hides or shows the whole symbol panel, both the label and the selector; the price bar stays
    /// visible.
    /// </summary>
    public bool SelectorVisible { get { return pnSymbol.Visible; } set { pnSymbol.Visible = value; } }

    /// <summary>
    /// The selected contract is stored only in the selector, and this class keeps no copy of its
    /// own.
    /// </summary>
    public IContract Contract { get { return contractSelector.SelectedValue; } set { contractSelector.SelectedValue = value; } }

    public bool ShowOptionChainButton { get { return contractSelector.ShowOptionChainButton; } set { contractSelector.ShowOptionChainButton = value; } }

    public bool LinkToQuotes { get { return contractSelector.LinkedToQuotes; } set { contractSelector.LinkedToQuotes = value; } }

    public ContractLookup ContractSelector { get { return contractSelector; } }

    public bool WrapPrices { get { return barView.WrapContents; } set { barView.WrapContents = value; } }

    public System.Drawing.Font HeaderFont { get { return barView.HeaderFont; } set { barView.HeaderFont = value; } }

    public System.Drawing.Font ValuesFont { get { return barView.ValuesFont; } set { barView.ValuesFont = value; } }

    public FlowDirection FlowDirection { get { return barView.FlowDirection; } set { barView.FlowDirection = value; } }

    public int SpaceWidth { get { return barView.SpaceWidth; } set { barView.SpaceWidth = value; } }

    public string StorageName { get; set; }

    /// <summary>
    /// Wired to the selector's SelectedValueChanged in the designer. Columns are reset only when a
    /// contract is selected, but the bar is refreshed and the event is raised even when the
    /// selection becomes null.
    /// </summary>
    void ContractSelectorSelectedValueChanged(object sender, EventArgs e)
    {
      if (Contract != null)
      {
        barView.View.FillColumns(true);
        barView.ResetView();
      }

      UpdateBar();

      OnSelectedContractChanged();
    }

    /// <summary>
    /// Public so callers can refresh the prices for the current contract, which may be null,
    /// without changing the selection.
    /// </summary>
    public void UpdateBar()
    {
      barView.Changed(Contract);
    }

    public event EventHandler SelectedContractChanged;
    protected virtual void OnSelectedContractChanged()
    {
      SelectedContractChanged?.Invoke(this, EventArgs.Empty);
    }
  }
}
