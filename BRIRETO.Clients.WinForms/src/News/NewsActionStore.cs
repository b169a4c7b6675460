/*
 * The "News" command a contract list offers for its selected contract: it opens (or brings up)
 * the financial news panel for that contract. The list sets the contract on each update, adds the
 * command to its action list and a menu item for it to its context menu.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.News.UI;
using BRIRETO.WinForms.ActionList;
using Action = BRIRETO.WinForms.ActionList.Action;

namespace BRIRETO.Clients.WinForms.News
{
    public class NewsActionStore
    {
        private readonly ITalriTia _client;
        private readonly Action _actNews = new Action { Name = "actNews", Text = "News" };
        private IContract _contract;

        public NewsActionStore(ITalriTia client)
        {
            _client = client;
            _actNews.Click += (s, e) => ShowNews();
        }

        public void SetContext(IContract contract)
        {
            _contract = contract;
            _actNews.Enabled = contract != null && (_client?.Connection.Aggregate.IsConnected ?? false);
        }

        public void AddToActionList(ActionList actionList)
        {
            var group = new ActionGroup { Name = "groupNews", Text = "News" };
            group.Actions.Add(_actNews);
            actionList.ActionGroups.Add(group);
        }

        public void AddToToolStrip(ToolStrip menu, int index, ActionList actionList)
        {
            if (menu.Items.Cast<ToolStripItem>().Any(i => actionList.GetAction(i) == _actNews.Name)) return; // the container filled it from the action list
            var item = new ToolStripMenuItem(_actNews.Text);
            menu.Items.Insert(Math.Max(0, Math.Min(index, menu.Items.Count)), item);
            actionList.SetAction(item, _actNews.Name);
        }

        private void ShowNews()
        {
            if (_contract != null)
                FinancialNewsPanel.CreatePopup(_contract.Description, _contract.Symbol);
        }
    }
}
