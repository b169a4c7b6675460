/*
 * Provides combos for choosing an account or an account-or-allocation-block entry, each with a
 * formatter for its display text. AccountOrBlockExtList loads the hub's available accounts when it
 * is constructed and keeps them sorted by display name. It reloads after each login completion and
 * each allocation block change, and detaches both handlers in Dispose. Without a global client it
 * neither subscribes nor loads, so it stays empty.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Utils;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Views;
using BRIRETO.Filtering.Filters;
using BRIRETO.Api;
using BRIRETO.WinForms.ExtCombo;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.Clients.WinForms.Classes.Tools.Comparers;
using BRIRETO.Api.Connection;

namespace BRIRETO.Clients.WinForms.Controls.Selectors
{
  public class AccountCombo : ExtListCombo<IAccount, AccountExtList>
  {
    private class AccountSelectorFormatter : Formatter<IAccount>
    {
      public override string Format(IAccount value)
      {
        // An account with no trader falls back to its AccountOrBlock display name; otherwise the
        // text is "Spec - Trader".
        if (value.Trader == null)
        {
          return new AccountOrBlock(value).DisplayName;
        }
        return $"{value.Spec} - {value.Trader}";
      }
    }

    public AccountCombo()
      : base(Singleton<AccountSelectorFormatter>.Instance)
    {
      m_Anywhere = true;
    }

    /// <summary>
    /// Only replaces the list's filter. Populate refills the combo items from the list afterwards.
    /// </summary>
    public void SetFilter(Filter<IAccount> filter)
    {
      m_List.Filter = filter;
    }

    public void Populate()
    {
      FillItems();
    }
  }

  public class AccountOrBlockCombo : ExtListCombo<IAccountOrBlock, AccountOrBlockExtList>
  {
    private class AccountOrBlockSelectorFormatter : Formatter<IAccountOrBlock>
    {
      public override string Format(IAccountOrBlock value)
      {
        // A null account and a null trader both produce the display name alone.
        if (value.Account?.Trader == null)
        {
          return value.DisplayName;
        }
        return $"{value.DisplayName} - {value.Account.Trader}";
      }
    }

    public AccountOrBlockCombo()
      : base(Singleton<AccountOrBlockSelectorFormatter>.Instance)
    {
      m_Anywhere = true;
    }
  }

  public class AccountOrBlockExtList : ExtList<IAccountOrBlock>
  {
    /// <summary>
    /// Read from Global on every access, so the constructor and Dispose each check the client that
    /// is current at that moment.
    /// </summary>
    private BRIRETO.Api.ITalriTia Client => Global.Client;

    public AccountOrBlockExtList()
      : base(new AllocationOrBlockNamedComparer())
    {
      // With no client the list stays empty and no handlers are attached.
      if (Client == null)
      {
        return;
      }

      Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;
      Classes.Hub.Accounts.AllocationBlocks.PropertyChanged += AllocationBlocksPropertyChanged;

      Load(Classes.Hub.Accounts.AvailableAccounts);
    }

    private void AllocationBlocksPropertyChanged(System.Collections.Generic.IReadOnlyList<BRIRETO.Api.Allocation.IAllocationBlock> a)
    {
      Reload();
    }

    /// <summary>
    /// Detaches the same two handlers the constructor attached, under the same client check, before
    /// the base disposal runs.
    /// </summary>
    public override void Dispose()
    {
      if (Client != null)
      {
        Classes.Hub.Accounts.AllocationBlocks.PropertyChanged -= AllocationBlocksPropertyChanged;
        Client.Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;
      }

      base.Dispose();
    }

    private void Global_OnTradersChanged()
    {
      Reload();
    }

    private void TalriTia_OnLoginCompleted(ITalriTia _, LoginCompleteEventArgs __)
    {
      Reload();
    }

    private class AllocationOrBlockNamedComparer : System.Collections.Generic.IComparer<IAccountOrBlock>
    {
      public int Compare(IAccountOrBlock x, IAccountOrBlock y)
      {
        // Uses the culture-sensitive ordering of string.CompareTo on the display names.
        return x.DisplayName.CompareTo(y.DisplayName);
      }
    }
  }
}
