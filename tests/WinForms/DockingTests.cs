using System;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.Docking.Split;
using Xunit;

namespace BRIRETO.Tests.WinForms
{
    [BusinessPanel("Test Board", DefaultShowTools = true)]
    public class BoardPanel : BasePanel
    {
        [XmlSerializable]
        public string Note;

        public BoardPanel()
        {
            var group = new BRIRETO.WinForms.ActionList.ActionGroup { Name = "agBoard" };
            group.Actions.Add(new BRIRETO.WinForms.ActionList.Action { Name = "actRefresh", Text = "Refresh" });
            actionList.ActionGroups.Add(group);
        }
    }

    [BusinessPanel("Test Ticket", CreateViewMethodName = nameof(Create), MultipleMode = MultipleMode.Single)]
    public class TicketPanel : BasePanel
    {
        [XmlSerializable]
        public string Symbol;

        public static BasePanel Create(BasePanel original) => new TicketPanel { Symbol = "ESZ" };
    }

    public class NoAttributePanel : BasePanel
    {
    }

    /// <summary> Views opened, docked and their layout saved and read back through the ViewManager, on a shown main window </summary>
    [Collection("WinForms")]
    public class DockingTests : IDisposable
    {
        private readonly Form _main = new Form { Size = new System.Drawing.Size(800, 600) };
        private readonly WorkspaceContainer _workspace = new WorkspaceContainer { Dock = DockStyle.Fill };

        public DockingTests()
        {
            _main.Controls.Add(_workspace);
            ViewManager.Manager.Register(_workspace, () => null);
            _main.Show();
        }

        public void Dispose()
        {
            ViewManager.Manager.ClearAll();
            _main.Close();
        }

        [Fact]
        public void View_registry_opens_a_panel_from_its_BusinessPanel_attribute()
        {
            var board = ViewManager.Manager.CreateNewView(typeof(BoardPanel), false);
            Assert.IsType<BoardPanel>(board);
            Assert.Same(_workspace, board.DockContainer.Parent);
            Assert.Equal("Test Board", board.DockContainer.Text);

            // the attribute names a factory; a single view is reused, not made again
            var ticket = (TicketPanel)ViewManager.Manager.Activate(typeof(TicketPanel));
            Assert.Equal("ESZ", ticket.Symbol);
            Assert.Same(ticket, ViewManager.Manager.Activate(typeof(TicketPanel)));
            Assert.IsType<DockForm>(ticket.FindForm());

            Assert.Throws<Exception>(() => ViewManager.Manager.CreateNewView(typeof(NoAttributePanel), false));
        }

        [Fact]
        public void Layout_with_two_panels_side_by_side_is_saved_and_restored()
        {
            var board = (BoardPanel)ViewManager.Manager.CreateNewView(typeof(BoardPanel), false);
            board.Note = "left";
            board.DockContainer.LockToolBars = true;
            var ticket = new TicketPanel { Symbol = "ESZ" };
            ViewManager.Manager.RegisterCategory(ticket);
            ViewManager.Manager.ActivateIn(board.DockContainer, ticket, true, true, 0.3);

            var layout = ViewManager.Manager.Layout;
            ViewManager.Manager.ClearAll();
            Assert.Equal(0, _workspace.Controls.Count);
            ViewManager.Manager.Layout = layout;

            var split = Assert.IsType<HSplit>(_workspace.Root);
            Assert.Equal(0.3, split.Ratio, 3);
            var left = Assert.IsType<BoardPanel>(((DockContainer)split.One).BasePanel);
            Assert.Equal("left", left.Note);
            var tools = left.DockContainer;
            Assert.True(tools.ShowToolBars && tools.LockToolBars);
            Assert.Equal("actRefresh", left.actionList.GetAction(tools.ToolStrips.Single().Items[0]));
            Assert.Equal("ESZ", Assert.IsType<TicketPanel>(((DockContainer)split.Two).BasePanel).Symbol);
            Assert.Equal(new[] { left }, ViewManager.Manager.GetPanels<BoardPanel>());
        }

        [Fact]
        public void Tabs_and_a_floating_window_are_saved_and_restored()
        {
            var first = (BoardPanel)ViewManager.Manager.CreateNewView(typeof(BoardPanel), false);
            first.Note = "1";
            ViewManager.Manager.AddNewView(new BoardPanel { Note = "2" });
            Assert.IsType<DockTabContainer>(_workspace.Root);
            ViewManager.Manager.CreateNewView(typeof(TicketPanel), false);
            Assert.Single(DockForm.OpenedForms);

            var layout = ViewManager.Manager.Layout;
            ViewManager.Manager.ClearAll();
            Assert.Empty(DockForm.OpenedForms);
            ViewManager.Manager.Layout = layout;

            var tabs = Assert.IsType<DockTabContainer>(_workspace.Root);
            Assert.Equal(new[] { "1", "2" }, tabs.TabPages.Select(p => ((BoardPanel)((DockContainer)p).BasePanel).Note));
            Assert.Equal(1, tabs.SelectedIndex);
            var floating = Assert.Single(DockForm.OpenedForms);
            Assert.IsType<TicketPanel>(((DockContainer)floating.Contained).BasePanel);
        }

        [Fact]
        public void Reopening_a_single_view_brings_back_the_one_closed_last()
        {
            var first = (TicketPanel)ViewManager.Manager.CreateNewView(typeof(TicketPanel), false);
            first.Symbol = "ESZ";
            var second = (TicketPanel)ViewManager.Manager.CreateNewView(typeof(TicketPanel), false);
            second.Symbol = "NQZ";
            first.DockContainer.Close();
            second.DockContainer.Close();

            var reopened = (TicketPanel)ViewManager.Manager.CreateNewView(typeof(TicketPanel), false);
            Assert.Equal("NQZ", reopened.Symbol);
        }
    }
}

namespace BRIRETO.Tests.WinForms
{
    using BRIRETO.WinForms.ActionList;

    /// <summary> Actions bound to menu items by name, as the designers write them </summary>
    public class ActionListTests
    {
        [Fact]
        public void Actions_bind_items_by_name_and_run_only_while_enabled()
        {
            var list = new ActionList();
            var item = new ToolStripMenuItem();
            var cases = new ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)list).BeginInit();
            list.SetAction(item, "actBuy");
            list.SetAction(cases, "actSide");
            var buy = new Action { Name = "actBuy", Text = "Buy" };
            var side = new Action { Name = "actSide", HasCases = true, Cases = new[] { "Long", "Short" } };
            var group = new ActionGroup { Name = "agOrders" };
            group.Actions.AddRange(new[] { buy, side });
            list.ActionGroups.Add(group);
            ((System.ComponentModel.ISupportInitialize)list).EndInit();

            int clicks = 0;
            buy.Click += (s, e) => clicks++;
            Assert.Equal("Buy", item.Text);
            item.PerformClick();
            buy.Enabled = false;
            Assert.False(item.Enabled);
            buy.Execute();
            Assert.Equal(1, clicks);

            object chosen = null;
            side.CaseClick += (a, c) => chosen = c;
            Assert.Equal(new[] { "Long", "Short" }, cases.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            cases.DropDownItems[1].PerformClick();
            Assert.Equal("Short", chosen);
            Assert.Equal("actBuy", list.GetAction(item));
        }

        [Fact]
        public void Confirmation_shows_each_line_of_its_text_above_its_buttons()
        {
            System.Drawing.Rectangle text = default, buttons = default;
            void Measure(object sender, EventArgs e)
            {
                var dialog = Application.OpenForms.OfType<BRIRETO.WinForms.Dialogs.Messages.MessageDialog>().FirstOrDefault(d => d.Visible);
                if (dialog == null) return;
                Application.Idle -= Measure;
                text = dialog.RectangleToClient(dialog.lText.RectangleToScreen(dialog.lText.ClientRectangle));
                buttons = dialog.RectangleToClient(dialog.panel3.RectangleToScreen(dialog.panel3.ClientRectangle));
                dialog.Close();
            }
            Application.Idle += Measure;
            var confirm = true;

            BRIRETO.WinForms.Dialogs.Messages.MessageDialog.Confirm((Form)null, ref confirm, "Send the following order(s)?\n\nBuy 1 ESF27 MKT", "Order Confirmation", true);

            Assert.True(text.Height > 0 && text.Bottom <= buttons.Top, $"text {text}, buttons {buttons}");
        }

        [Fact]
        public void Yes_no_question_answered_yes_gives_yes()
        {
            void Answer(object sender, EventArgs e)
            {
                var dialog = Application.OpenForms.OfType<BRIRETO.WinForms.Dialogs.Messages.MessageDialog>().FirstOrDefault(d => d.Visible);
                if (dialog == null) return;
                Application.Idle -= Answer;
                dialog.btnOK.PerformClick();
            }
            Application.Idle += Answer;
            var confirm = true;

            var answer = BRIRETO.WinForms.Dialogs.Messages.MessageDialog.Show((Form)null, ref confirm, "Save chart as a template?", "Chart", MessageBoxButtons.YesNo);

            Assert.Equal(DialogResult.Yes, answer);
        }
    }
}
