/*
 * Wraps a parsed EL Node tree as SyntaxEditor AST nodes so the editor can outline code and show
 * quick info. ELCompilationUnit is the root. It takes its start offset from a CodeSmallUnit and
 * then adds the unit's statement tree through Add. Add builds one ELAstNode per node that has a
 * source span, recursing depth-first. It then widens the parent's offsets to enclose each child.
 * Line and column positions become editor offsets through the PositionToOffsetConverter delegate.
 * Quick info and collapsibility go to the wrapped Node, and error state goes to the unit.
 */
using ActiproSoftware.SyntaxEditor;
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Clients.Charts.Custom.EL.AST;
using EasyLanguageParser;
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.Custom.EL.Parser;

namespace BRIRETO.Clients.Charts.Custom.IDE.SyntaxEditor
{
    internal class ELAstNode : AstNodeBase, ICollapsibleNode, IOutliningNodeParseData
    {
        internal Node node;
        protected const byte ELAstNodeContextIDBase = 5;
        public override int ContextID
        {
            get { return contextID; }
            set { contextID = value; }
        }
        private int contextID;

        public ELAstNode()
        {
        }

        public ELAstNode(TextRange textRange)
            : base(textRange)
        {
        }

        /// <summary>
        /// The parser's 1-based line and column are shifted to 0-based before conversion; an
        /// invalid position leaves that offset at its default.
        /// </summary>
        public ELAstNode(Node node, PositionToOffsetConverter converter)
        {
            this.node = node;

            if (node.SourceSpan.Start.IsValid)
                StartOffset = converter(node.SourceSpan.Start.Line - 1, node.SourceSpan.Start.Column - 1);

            if (node.SourceSpan.End.IsValid)
                EndOffset = converter(node.SourceSpan.End.Line - 1, node.SourceSpan.End.Column - 1);
        }

        /// <summary>
        /// The child's whole subtree is built before it is attached, so nested extents are already
        /// final when the parent widens. For example, a parent spanning 10–20 with a child spanning
        /// 5–25 becomes 5–25. Children that are null or have no source span are skipped.
        /// </summary>
        public void Add(Node node, PositionToOffsetConverter converter)
        {
            ELAstNode newNode = new ELAstNode(node, converter);
            foreach (var child in node.Children())
            {
                if (child != null && child.SourceSpan != null)
                {
                    newNode.Add(child, converter);
                }
            }
            if (StartOffset > newNode.StartOffset)
                StartOffset = newNode.StartOffset;
            if (EndOffset < newNode.EndOffset)
                EndOffset = newNode.EndOffset;
            ChildNodes.Add(newNode);
        }

        /// <summary>
        /// Debug dump to the console, indenting each level by four more spaces.
        /// </summary>
        internal void print(int offset)
        {
            System.Console.WriteLine("{0}{1},{2}: {3}", string.Empty.PadRight(offset), StartOffset, EndOffset, node.GetType());
            foreach (ELAstNode child in ChildNodes)
                child.print(offset + 4);
        }

        #region ICollapsibleNode Members

        public string GetQuickInfoText(object param)
        {
            return node.GetQuickInfoText(param);
        }

        public virtual bool IsCollapsible
        {
            get { return node.IsCollapsible; }
        }
        #endregion

        #region IOutliningNodeParseData Members
        /// <summary>
        /// The outlining indicator is always shown, and nodes never report a language transition.
        /// </summary>
        public bool IndicatorVisible { get { return true; } }
        public bool IsLanguageTransition { get { return false; } }
        #endregion

       
    }



    internal class ELCompilationUnit : ELAstNode, ICompilationUnit
    {
        private readonly CodeSmallUnit unit;
        public CodeSmallUnit Unit
        {
            get { return unit; }
        }

        public bool HasErrors
        {
            // HasErrors and SyntaxErrors both read unit.Errors; SyntaxErrors builds a new list on
            // every access.
            get { return unit.Errors.HasErrors; }
        }

        private bool hasLanguageTransitions;

        public bool HasLanguageTransitions
        {
            get { return hasLanguageTransitions; }
            set { hasLanguageTransitions = value; }
        }
        
        /// <summary>
        /// Returning true makes outlining visit every child node.
        /// </summary>
        public bool ShouldVisitChildNodesForOutlining(IAstNode node)
        {
            return true;
        }

        private string sourceKey;
        public string SourceKey
        {
            get { return sourceKey; }
            set { sourceKey = value; }
        }

        public System.Collections.IList SyntaxErrors
        {
            get { return unit.Errors.ToList(); }
        }

        public override bool IsLanguageRoot
        {
            get
            {
                return true;
            }
        }

        #region ICollapsibleNode Members

        public void UpdateOutliningParser(ActiproSoftware.SyntaxEditor.CollapsibleNodeOutliningParser outliningParser)
        {
        }


        #endregion


        public ELCompilationUnit(CodeSmallUnit unit, PositionToOffsetConverter converter)
        {
            this.unit = unit;
            // Passes the unit's start line and column as they are, without the one-step shift
            // applied to node spans.
            StartOffset = converter(unit.StartLocation.Line, unit.StartLocation.Column);
            // The end offset is set only by Add widening it to cover the statement tree.
            Add(unit.Statement, converter);
        }

        internal void print()
        {
            System.Console.WriteLine("{0}, {1}", StartOffset, EndOffset);
            foreach (ELAstNode child in ChildNodes)
                child.print(4);
        }

        #region ICollapsibleNode Members

        /// <summary>
        /// The root is always collapsible, whatever its wrapped node reports.
        /// </summary>
        public override bool IsCollapsible
        {
            get { return true; }
        }
        #endregion
    }
}
