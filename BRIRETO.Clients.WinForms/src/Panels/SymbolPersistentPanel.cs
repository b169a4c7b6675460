/*
 * A docking panel base that remembers a contract symbol and its base symbol, both marked for XML
 * persistence, and turns them back into a contract for subclasses. Execute picks which panel to
 * show for a contract. It reuses an open panel of the same type with a matching symbol, else one
 * recovered by tag, else a new one. Showing the panel resolves the symbol at once and again after
 * each login, passing the result to OnContractResolved; hiding it unsubscribes.
 */
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Utils;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.WinForms.Docking;
using LanguageExt;

namespace BRIRETO.Clients.WinForms.Panels
{
    /// <summary>
    ///     This is a base class form for forms that need to take in a symbol.
    /// </summary>
    public class SymbolPersistentPanel : BasePanel
    {
        /// <summary>
        /// Tag shared by every panel without a symbol. StoredTag returns it, and Execute passes it
        /// to RecoverPanel when the contract is null.
        /// </summary>
        private const string EmptyTag = "Empty";

        #region Constructor

        public SymbolPersistentPanel()
        {
            InitializeComponent();
        }

        #endregion

        #region Fields and Properties

        [XmlSerializable]
        public virtual string StoredSymbol { get; set; }

        [XmlSerializable]
        public string StoredBaseSymbol { get; set; }

        private ITalriTia Client => Global.Client;
        #endregion

        #region Methods

        /// <summary>
        /// A null contract matches only open panels whose StoredSymbol is null or empty. The panel
        /// found, recovered or created is activated before it is returned.
        /// </summary>
        protected static T Execute<T>(IContract contract) where T : SymbolPersistentPanel, new()
        {
            var panel = @contract == null
                            ? (from bp in ViewManager.Manager.GetPanels<T>()
                               where string.IsNullOrEmpty(bp.StoredSymbol)
                               select bp).FirstOrDefault()
                            : (from bp in ViewManager.Manager.GetPanels<T>()
                               where bp.StoredSymbol == @contract.Symbol
                               select bp).FirstOrDefault();
            if (panel == null)
            {
                // Optional turns a null from RecoverPanel into None, so IfNone builds a fresh
                // panel only when nothing could be recovered.
                panel = LanguageExt.Prelude.Optional(ViewManager.Manager.RecoverPanel<T>(contract == null ? EmptyTag : contract.Symbol)) 
                    .IfNone(() =>
                    {
                        // For a null contract, contract?.Symbol leaves StoredSymbol null, which
                        // StoredTag maps to EmptyTag.
                        var p = new T { StoredSymbol = contract?.Symbol };

                        return p;   
                    });
            }

            ViewManager.Manager.Activate(panel, true);
            return panel;
        }

        public override string StoredTag => string.IsNullOrEmpty(StoredSymbol) ? EmptyTag: StoredSymbol;

        #endregion

        #region Event Handlers

        protected override void OnShow()
        {
            base.OnShow();
            // Subscribing before the first resolve means a login that completes later retries
            // resolution. OnHide removes the handler so hidden panels stop reacting.
            Client.Connection.Aggregate.LoginCompleted += ResolveSymbol;
            ResolveSymbol();
        }
        protected override void OnHide()
        {
            Client.Connection.Aggregate.LoginCompleted -= ResolveSymbol;
            base.OnHide();
        }

        protected void SetStoringContract(IContract contract)
        {
            if (contract != null)
            {
                StoredSymbol = contract.Symbol;
                StoredBaseSymbol = contract.BaseContract.Symbol;
            }
            else
            {
                // Empty strings count as no symbol in both StoredTag and ResolveSymbol, the same
                // as null.
                StoredSymbol = "";
                StoredBaseSymbol = "";
            }
        }

        private void ResolveSymbol(ITalriTia client, LoginCompleteEventArgs _)
        {
            ResolveSymbol();
        }

        private void ResolveSymbol()
        {
            // Nothing is resolved while disconnected or without a symbol. The LoginCompleted
            // handler retries once a login finishes.
            if (!Client.Connection.Aggregate.IsConnected || string.IsNullOrEmpty(StoredSymbol))
                return;
            // A contract the client already holds goes straight to OnContractResolved. Otherwise
            // the lookup resolves it from both stored symbols and reports back through the same
            // method.
            var contract = Client.Contracts.Get(StoredSymbol);
            if (contract == null)
            {
                Hub.Lookup.ResolveContract(StoredSymbol, StoredBaseSymbol, OnContractResolved);
            }
            else
            {
                OnContractResolved(contract);
            }
        }
        /// <summary>
        /// Hook for subclasses to load data for the resolved contract. The base version does
        /// nothing.
        /// </summary>
        protected virtual void OnContractResolved(IContract contract)
        {

        }

        #endregion

        #region Designer
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolPersistentPanel));
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // SymbolPersistentPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SymbolPersistentPanel";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
