/*
 * Combines a lookup text box with a list view of results, both supplied by the caller along with
 * the lookup provider. Provider replies replace the list's content and, when any arrived, select
 * the first row and focus the list. Editing the search text stops the pending lookup, Enter or a
 * double click in the list raises ContractSelected, and any selection change raises
 * SelectedContractChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BRIRETO.WinForms.Controls;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Dialogs.SymbolLookup
{
  public partial class SymbolLookupListViewControl<T, TExtList, TDropDownView, TListView> : UserControl where T : class  where TExtList : BaseExtList<T>, new() where TDropDownView : ExtView<T>, new() where TListView : ExtView<T>, new()
  {
    public delegate void ContractEventHandler(object sender, T contract);

    public event ContractEventHandler ContractSelected;

    public event ContractEventHandler SelectedContractChanged;
    
    public SymbolLookupListViewControl(BRIRETO.WinForms.Controls.ILookupProvider<T> provider, LookupTextBox<T, TExtList, TDropDownView> lookupTextBox, ExtListView<T, TExtList, TListView> listView)
    {
      LookupProvider = provider;
      edSearchText = lookupTextBox;
      lvContracts = listView;
      InitializeComponent();
      LookupProvider.SetLookupCallback(SymbolLookupReceived);
    }

    private ILookupProvider<T> LookupProvider { get; }

    /// <summary>
    /// Takes only the first entry of SelectedObjects, even when several rows are selected.
    /// </summary>
    private T SelectedContract
    {
      get
      {
        var enumerator = lvContracts.SelectedObjects.GetEnumerator();
        enumerator.MoveNext();
        return enumerator.Current;
      }
    }

    public void StopRequireLookup()
    {
      LookupProvider.StopRequireLookup();
    }

    public void FilterChanged()
    {
    }
    
    private void btGo_Click(object sender, EventArgs arg)
    {
      FilterChanged();
    }
    
    private void edSearchText_TextChanged(object sender, EventArgs args)
    {
      // With ContractLookupProvider, replies are then ignored until the next request, so results
      // for the old text cannot replace the list.
      LookupProvider.StopRequireLookup();
    }

    private void edSearchText_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Return)
      {
        btGo.PerformClick();
      }
    }
    
    private void listView_SelectedIndexChanged(object sender, EventArgs args)
    {
      OnSelectedContractChanged();
    }

    private void listView_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Return)
      {
        OnContractSelected();
      }
    }

    private void listView_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      OnContractSelected();
    }

    private void SymbolLookupReceived(IEnumerable<T> contracts)
    {
      // Clear and Load run between BeginUpdate and EndUpdate, and the finally resumes updating
      // even if loading throws.
      lvContracts.BeginUpdate();
      try
      {
        lvContracts.List.Clear();
        lvContracts.List.Load(contracts);
      }
      finally
      {
        lvContracts.EndUpdate();
      }

      // An empty reply leaves the list empty with no selection and the focus where it was.
      if (lvContracts.List.Count > 0)
      {
        lvContracts.SelectedIndices.Add(0);
        lvContracts.Focus();
      }
    }

    private void OnContractSelected()
    {
      var selectedContractHandler = ContractSelected;
      var selectedContract = SelectedContract;
      // Nothing is raised when no row is selected or nobody listens.
      if (selectedContract != null && selectedContractHandler != null)
      {
        selectedContractHandler(this, selectedContract);
      }
    }
    
    private void OnSelectedContractChanged()
    {
      var selectedContractHandler = SelectedContractChanged;
      // Unlike OnContractSelected, this fires without checking the selected contract for null.
      selectedContractHandler?.Invoke(this, SelectedContract);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
  }
}
