/*
 * Combo listing base contracts as "Symbol - Description". Its list loads the client's base
 * contracts once when constructed, passed through the given filter, and stays empty when there is
 * no global client.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.Filtering.Filters;
using BRIRETO.WinForms.ExtCombo;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.Clients.WinForms.Classes.Global;

namespace BRIRETO.Clients.WinForms.Controls.Selectors
{
  public class BaseContractCombo : ExtListCombo<IBaseContract, BaseContractExtList>
  {
    public BaseContractCombo()
      : base(Singleton<ContractSelectorFormatter>.Instance)
    {
    }

    private class ContractSelectorFormatter : Formatter<IBaseContract>
    {
      public override string Format(IBaseContract value)
      {
        return value.Symbol +
               " - " +
               value.Description;
      }
    }
  }

  public class BaseContractExtList : ExtList<IBaseContract>
  {
    /// <summary>
    /// The parameterless form applies NoFilter.
    /// </summary>
    public BaseContractExtList()
      : this(NoFilter)
    {
    }


    public BaseContractExtList(Filter<IBaseContract> filter)
      : base(filter)
    {
      if (Global.Client != null)
      {
        // This is a one-time snapshot, so later contract changes appear only if the list is loaded
        // again.
        Load(Global.Client.Contracts.Base.Get());
      }
    }
  }
}
