/*
 * Combo of clearing houses. Its list loads them once from the global client when the list is
 * constructed, passed through the given filter, and stays empty when there is no client.
 */
using BRIRETO.Api;
using BRIRETO.Api.ClearingHouses;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.WinForms.ExtCombo;
using BRIRETO.WinForms.ExtList;
using BRIRETO.Clients.WinForms.Classes.Global;

namespace BRIRETO.Clients.WinForms.Controls.Selectors
{
  public class ClearingHouseCombo : ExtListCombo<ClearingHouse, ClearingHouseExtList>
  {
    public ClearingHouseCombo()
    {
      m_Anywhere = true;
    }
  }

  public class ClearingHouseExtList : ExtList<ClearingHouse>
  {
    public ClearingHouseExtList()
      : this(NoFilter)
    {
    }

    public ClearingHouseExtList(BRIRETO.Filtering.Filters.Filter<ClearingHouse> filter)
      : base(filter)
    {
      if (Global.Client != null)
      {
        // A one-time load, so clearing houses added later do not appear in an existing list.
        Load(Global.Client.ClearingHouses.Get());
      }
    }
  }
}
