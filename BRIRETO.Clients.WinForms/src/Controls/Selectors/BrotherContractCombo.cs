/*
 * Combo listing the contracts related to one chosen contract, as returned by
 * APITools.GetBrotherContracts and sorted with Comparers.Contract. Setting Contract reloads the
 * list and refills the items, and a null contract clears them. Refresh reloads for the current
 * contract before the base refresh.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.WinForms.ExtCombo;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.Clients.WinForms.Classes.Tools.Comparers;

namespace BRIRETO.Clients.WinForms.Controls.Selectors
{
  public class BrotherContractCombo : ExtListCombo<IContract, BrotherContractExtList>
  {
    private IContract _contract;

    public BrotherContractCombo()
    {
      // The combo starts empty until Contract is assigned.
      m_List.Clear();
    }

    public override void Refresh()
    {
      // Reloads the related contracts for the stored contract, so the displayed items reflect
      // current data before the base redraw.
      m_List.Load(APITools.GetBrotherContracts(_contract));
      FillItems();
      base.Refresh();
    }


    public IContract Contract
    {
      get { return _contract; }
      set
      {
        _contract = value;
        if (value != null)
        {
          // The list is reloaded before FillItems so the combo shows the new contract's related
          // set and not the previous one.
          m_List.Load(APITools.GetBrotherContracts(_contract));
        }
        else
        {
          m_List.Clear();
        }
        FillItems();
      }
    }
  }

  public class BrotherContractExtList : ExtList<IContract>
  {
    public BrotherContractExtList()
      : this(NoFilter)
    {
    }

    /// <summary>
    /// Comparers.Contract sets the order of the loaded related contracts.
    /// </summary>
    public BrotherContractExtList(BRIRETO.Filtering.Filters.Filter<IContract> filter)
      : base(filter, Comparers.Contract)
    {

    }
  }
}
