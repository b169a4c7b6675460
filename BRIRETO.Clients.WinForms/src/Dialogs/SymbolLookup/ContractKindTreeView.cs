/*
 * Shows contract kinds as an always-expanded checkbox tree under a single root, where leaf nodes
 * carry a kind in their Tag and parent nodes only group them. Checking a node by hand pushes the
 * same state down to all its descendants and then raises ContractKindSelectionChanged once. The
 * getter of SelectedContractKinds parses the checked leaves' tags back into kinds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BRIRETO.Api.Values.Contracts;

namespace BRIRETO.Clients.WinForms.Dialogs.SymbolLookup
{
  public partial class ContractKindTreeView : TreeView
  {
    /// <summary>
    /// True while this class itself sets Checked, so OnAfterCheck ignores the AfterCheck events
    /// those changes raise and neither recurses nor raises ContractKindSelectionChanged.
    /// </summary>
    private bool _checkingNodes = false;
    public const int WM_LBUTTONDBLCLK = 0x0203;

    public ContractKindTreeView()
    {
      InitializeComponent();
    }

    public event EventHandler ContractKindSelectionChanged;

    public IEnumerable<ContractKind> SelectedContractKinds
    {
      get
      {
        return GetSelectedContractKinds();
      }
      set
      {
        SetSelectedContractKinds(value);
      }
    }

    private void SetSelectedContractKinds(IEnumerable<ContractKind> selectedValues)
    {
      _checkingNodes = true;
      // Requires at least one root node. A leaf is checked when some selected value's string
      // equals its Tag's string, and every node with children is unchecked because check stays
      // false for it.
      foreach (var node in GetAllNodes(Nodes[0]))
      {
        bool check = false;
        if (node.Nodes.Count == 0)
        {
          foreach (var selectableValue in selectedValues)
          {
            if (selectableValue.ToString() == node.Tag.ToString())
            {
              check = true;
              break;
            }
          }
        }

        node.Checked = check;
      }

      _checkingNodes = false;
    }

    /// <summary>
    /// Lazy: each enumeration reads the check states at that moment, so callers see changes made
    /// after they got the sequence.
    /// </summary>
    private IEnumerable<ContractKind> GetSelectedContractKinds()
    {
      foreach (var node in GetAllNodes(Nodes[0]))
      {
        if (node.Nodes.Count == 0 && node.Checked)
        {
          yield return GFEnum<ContractKind>.Parse(node.Tag.ToString());
        }
      }
    }

    private IEnumerable<TreeNode> GetAllNodes(TreeNode node)
    {
      yield return node;
      foreach (TreeNode childNode in node.Nodes)
      {
        foreach (TreeNode next in GetAllNodes(childNode))
        {
          yield return next;
        }       
      }
    }

    protected override void OnCreateControl()
    {
      base.OnCreateControl();

      // Only the first root survives, which the walks starting at Nodes[0] rely on.
      while (this.Nodes.Count > 1)
      {
        Nodes.RemoveAt(1);
      }

      ExpandAll();
    }

    protected override void OnBeforeCollapse(TreeViewCancelEventArgs e)
    {
      e.Cancel = true;

      base.OnBeforeCollapse(e);
    }

    protected override void OnAfterCheck(TreeViewEventArgs e)
    {
      if (_checkingNodes)
        return;

      _checkingNodes = true;
      CheckNode(e.Node, e.Node.Checked);
      _checkingNodes = false;
      ContractKindSelectionChanged?.Invoke(this, EventArgs.Empty);
    }

    private void CheckNode(TreeNode treeNode, bool check)
    {
      treeNode.Checked = check;
      foreach (TreeNode childNode in treeNode.Nodes)
      {
        CheckNode(childNode, check);
      }
    }

    protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
    {
      e.Cancel = true;

      base.OnBeforeSelect(e);
    }

    protected override void DefWndProc(ref Message m)
    {
      if (m.Msg == WM_LBUTTONDBLCLK)
        return;

      base.DefWndProc(ref m);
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
