/*
 * A component that can be placed in a container and owns a Container of its own, created in
 * InitializeComponent and disposed with it. Its public contract methods take their arguments and
 * do nothing with them.
 */
using System.Collections.Concurrent;
using System.ComponentModel;
using BRIRETO.Api.Contracts;

namespace BRIRETO.Clients.WinForms.Controls
{
    public class SubscriptionAgent : Component
    {
        private IContainer components;

        public SubscriptionAgent()
        {
            InitializeComponent();
        }

        public SubscriptionAgent(IContainer container)
        {
            // Registering in the owner's container makes that container dispose this component
            // when it is disposed.
            container.Add(this);

            InitializeComponent();
        }

        public void Add(IContract contract)
        {
        }

        public void Remove(IContract contract)
        {
        }

        public void Resolve(IContract contract)
        {
        }

        public void Monitor(Dialogs.SymbolLookup.SymbolLookupControl lookupControl)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // The owned container is disposed only on an explicit Dispose, when disposing is true;
            // the base cleanup always runs.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
