/*
 * Finds and selects the next TreeView node whose text matches. EnumAllNodes walks the whole tree
 * depth-first in pre-order from a start node, wraps to the first root at the end and stops on
 * return to the start; FindNext tests each node's text along that walk.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Classes.Tools
{
    static class TreeViewSearcher
    {
        /// <summary>
        /// A case-insensitive prefix match is tried over the whole tree first, and a substring
        /// match only if none starts with the text, so with "ab" a later "abc" wins over a nearer
        /// "xab".
        /// </summary>
        public static bool FindNext(TreeView treeView, string text, bool current)
        {
            Predicate<String> finder = x=>x.StartsWith(text, StringComparison.InvariantCultureIgnoreCase);
            bool found = FindNext(treeView, finder, current);
            // Look for items containing text.
            if (!found)
            {
                finder = x => x.IndexOf(text, StringComparison.InvariantCultureIgnoreCase) >= 0;
                found = FindNext(treeView, finder, current);
            }
            return found;
        }

        /// <summary>
        /// When current is false, the walk skips the selected node itself, so repeated calls move
        /// on to the next match.
        /// </summary>
        public static bool FindNext(TreeView treeView, Predicate<String> predicate, bool current)
        {
            // Return if there are no nodes to search.
            if (treeView.Nodes.Count == 0) return false;
            
            // Search the nodes sequentially.
            foreach (TreeNode node in EnumAllNodes(treeView, treeView.SelectedNode, !current))
            {
                if (predicate(node.Text))
                {
                    // Select the node and return.
                    treeView.SelectedNode = node;
                    // EnsureVisible also expands collapsed parents, so matches inside collapsed
                    // branches become visible.
                    node.EnsureVisible();
                    return true;
                }
            }
            return false;
        }

        public static IEnumerable<TreeNode> EnumAllNodes(TreeView treeView)
        {
            return EnumAllNodes(treeView,null);
        }


        /// <summary>
        /// Drops the first node produced when ignoreStartNode is true.
        /// </summary>
        public static IEnumerable<TreeNode> EnumAllNodes(TreeView treeView,TreeNode startNode, bool ignoreStartNode)
        {
            //пропускаем первую ноду (текущую)
            foreach (TreeNode node in EnumAllNodes(treeView, startNode))
            {
                if (!ignoreStartNode)
                    yield return node;
                else
                    ignoreStartNode = false;
            }
        }

        public static IEnumerable<TreeNode> EnumAllNodes(TreeView treeView,TreeNode startNode)
        {
            if (treeView.Nodes.Count == 0)
                yield break;

            if (startNode == null)
                startNode = treeView.Nodes[0];

            TreeNode curNode = startNode;
            do
            {
                yield return curNode;
                // Pre-order step: first child, else next sibling, else the next sibling of the
                // nearest ancestor that has one. With roots A (children A1, A2) and B, a walk from
                // A2 yields A2, B, A, A1 and stops before A2 again.
                if (curNode.Nodes.Count > 0)
                {
                    //берём детей
                    curNode = curNode.Nodes[0];
                }
                else if (curNode.NextNode != null)
                {
                    //берём брата
                    curNode = curNode.NextNode;
                }
                else if (curNode.Parent != null)
                {
                    //берём брата ближайшего предка, у которого он есть
                    TreeNode parent = curNode.Parent;
                    while (parent != null && parent.NextNode == null)
                        parent = parent.Parent;
                    // No ancestor has a following sibling, so null here triggers the wrap to the
                    // first root below.
                    curNode = parent?.NextNode;
                }
                else
                    curNode = null;
                //если список закончился -- начинаем с первого элемента
                //обязательно нужно, тк ожидаем возможного пользовательского вмешательства в список файлов, чтобы не вставать как на стену
                if (curNode == null)
                    curNode = treeView.Nodes[0];
            } while (!ReferenceEquals(curNode, startNode));
        }
    }
}
