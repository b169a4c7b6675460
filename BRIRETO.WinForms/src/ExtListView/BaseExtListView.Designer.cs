using System.ComponentModel;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.WinForms.ExtListView
{
    public partial class BaseExtListView<T, TList>
    {
        private IContainer components;

        public ContextMenuStrip contextMenuStrip;

        private void InitializeComponent()
        {
            components = new Container();
            ComResManagerForGenerics resources = new ComResManagerForGenerics(typeof(BaseExtListView<T, TList>), "BaseExtListView");
            contextMenuStrip = new ContextMenuStrip(components);
            SuspendLayout();
            //
            // contextMenuStrip
            //
            contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(contextMenuStrip, "contextMenuStrip");
            ContextMenuStrip = contextMenuStrip;
            ResumeLayout(false);
        }
    }
}
