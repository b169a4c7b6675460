/*
 * Shows a tree of chart indicators and expression functions that users drag onto a chart.
 * FillIndicators rebuilds the whole tree when the control is created, when CoreOnly changes and
 * after each completed login. It puts each indicator context under its category and each name
 * solver's names under a "Functions, etc." subcategory. GetCategoryNode turns "|"-separated
 * category paths into nested nodes and caches them in categories. Dragging a leaf starts a
 * drag-drop that carries its Tag, wrapped in DraggedIndicator or DraggedExpressionName.
 */
#region

using StaticAccess = BRIRETO.Clients.Charts.Composition.StaticAccess;
using BRIRETO.Clients.WinForms.Classes.Global;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Exceptions;
using BRIRETO.Clients.Charts.Composition;
using BRIRETO.Clients.Charts.Expressions;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.WinForms.Classes;

#endregion

namespace BRIRETO.Clients.Charts.Controls
{
    public class IndicatorTreeView : TreeView
    {
        private readonly IGetTimeSeriesContexts _getTimeSeriesContexts;
        /// <summary>
        /// Maps each full category path, such as "Functions, etc.|Math", to its node;
        /// FillIndicators clears it together with Nodes so the cache never points at removed nodes.
        /// </summary>
        private readonly SortedList<string, TreeNode> categories = new SortedList<string, TreeNode>();
        private bool _coreOnly = true;
        /// <summary>
        /// Shared by every leaf node; it is recreated on each refill and disposed with the control.
        /// </summary>
        private Font _regularFont;

        private IEnumerable<NameSolver> NameSolvers;

        public IndicatorTreeView()
        {
            _getTimeSeriesContexts = StaticAccess.GetTimeSeriesContexts;
        }

        [Browsable(false)]
        public string SelectedIndicator => SelectedNode?.Parent == null ? null : SelectedNode.Text;

        public bool CoreOnly
        {
            get { return _coreOnly; }
            set
            {
                if (_coreOnly != value)
                {
                    _coreOnly = value;
                    FillIndicators();
                }
            }
        }

        private ITalriTia Client => Global.Client;

        public void AddNames(IEnumerable<NameSolver> list)
        {
            NameSolvers = list;
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            if (!DesignMode)
            {
                // Category nodes inherit this bold font, while leaves are given _regularFont to
                // stand apart from them.
                Font = Tools.CreateNewFont(Font, FontStyle.Bold);
                FillIndicators();
                Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Client.Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;
                _regularFont?.Dispose();
            }

            base.Dispose(disposing);
        }

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);

            var node = e.Item as TreeNode;
            // Top-level category nodes cannot be dragged.
            if (node?.Parent == null)
            {
                return;
            }

            SelectedNode = node;

            if (node.Tag is TimeSeriesContext)
            {
                // Drop targets receive the context wrapped in DraggedIndicator, not the bare
                // TimeSeriesContext.
                DoDragDrop(new DraggedIndicator((TimeSeriesContext)node.Tag), DragDropEffects.All);
            }
            else if (node.Tag is ExpressionName)
            {
                DoDragDrop(new DraggedExpressionName((ExpressionName)node.Tag), DragDropEffects.All);
            }
        }

        private void TalriTia_OnLoginCompleted(ITalriTia _, LoginCompleteEventArgs __)
        {
            FillIndicators();
        }

        private void FillIndicators()
        {
            if (DesignMode)
            {
                return;
            }

            Nodes.Clear();
            categories.Clear();

            // The previous font is disposed only after Nodes.Clear(), so no remaining node still
            // uses it.
            _regularFont?.Dispose();
            _regularFont = Tools.CreateNewFont(Font, FontStyle.Regular);
            var regularFont = _regularFont;

            // Leaves out the "Data" category; when CoreOnly is true, only internal contexts
            // outside "Custom Indicators" are kept.
            foreach (var context in
                _getTimeSeriesContexts.Get().Where(context => context.IsIndicator &&
                    context.Category != "Data" &&
                    (!CoreOnly || (context.IsInternal && context.Category != "Custom Indicators"))))
            {
                var node = GetCategoryNode(context.Category).Nodes.Add(context.Name);
                node.Tag = context;
                node.NodeFont = regularFont;
            }

            Sort();

            if (NameSolvers != null)
                foreach (var nameSolver in NameSolvers)
                {
                    // Created lazily, so a solver with no names adds no category node.
                    TreeNode parentNode = null;
                    // Only used to skip duplicate names within one solver; the int value is
                    // unused.
                    var names = new SortedList<string, int>();
                    foreach (var expressionName in nameSolver.Names)
                    {
                        var name = expressionName.Name;
                        if (!names.ContainsKey(name))
                        {
                            names.Add(name, 0);
                            if (!string.IsNullOrEmpty(expressionName.Description))
                            {
                                // Name "SMA" with description "SMA(period)" becomes "SMA(period)";
                                // with "Simple average" it becomes "SMA: Simple average"; a
                                // description equal to the name leaves "SMA".
                                if (expressionName.Description.StartsWith(name + "("))
                                {
                                    name = expressionName.Description;
                                }
                                else if (name != expressionName.Description)
                                {
                                    name += ": " + expressionName.Description;
                                }
                            }
                            
                            if (parentNode == null)
                                parentNode = GetCategoryNode("Functions, etc." + "|" + nameSolver.Namespace);

                            var node = parentNode.Nodes.Add(name);
                            node.Tag = expressionName;
                            node.NodeFont = regularFont;
                        }
                    }
                }

            ExpandAll();
        }

        /// <summary>
        /// Resolves a path recursively: "Functions, etc.|Math" splits at the last "|", first gets
        /// or creates the "Functions, etc." root, then adds "Math" under it; both paths end up
        /// cached.
        /// </summary>
        private TreeNode GetCategoryNode(string Category)
        {
            TreeNode node = null;
            if (categories.TryGetValue(Category, out node))
            {
                return node;
            }

            var posLast = Category.LastIndexOf("|");
            if (posLast == -1)
            {
                node = Nodes.Add(Category);
            }
            else
            {
                var parentCategory = Category.Substring(0, posLast);
                var newCategory = Category.Substring(posLast + 1);
                node = GetCategoryNode(parentCategory).Nodes.Add(newCategory);
            }
            
            categories.Add(Category, node);

            // Each category node is given a background blended from the control's BackColor and
            // ForeColor, which sets it apart from the leaves.
            node.BackColor = Tools.MixColor(BackColor, ForeColor, 8);

            return node;
        }

        internal class DraggedIndicator
        {
            public readonly TimeSeriesContext TimeSeriesContext;
            
            public DraggedIndicator(TimeSeriesContext timeSeriesContext)
            {
                TimeSeriesContext = timeSeriesContext;
            }
        }

        public class DraggedExpressionName
        {
            public readonly ExpressionName ExpressionName;
            public DraggedExpressionName(ExpressionName expressionName)
            {
                ExpressionName = expressionName;
            }
        }

    }
}
