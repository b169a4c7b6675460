/*
 * Lists periodic mail notifications, keeps them active and builds the text of their mails.
 * MailNotificationScheduler is a single instance. InitializeMailScheduler creates it, loads the
 * stored notifications, activates each one with the mail settings and subscribes to its status
 * changes. The editor dialog gets the scheduler's list, and the handlers for added, modified and
 * removed notifications keep activation and subscriptions in step with that list; storage is saved
 * when the dialog closes. NotifyMailText writes a plain-text report for each account, with the
 * sections the notification's types ask for.
 */
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.Columns;
using BRIRETO.Clients.WinForms.Classes;
using static BRIRETO.Clients.WinForms.Classes.Hub;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.Classes.Mail;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtListView;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Dialogs.PeriodicMailNotification
{
    #region Types

    public class MailNotificationListView : ExtListView<MailNotification, MailNotificationList, MailNotificationView>
    {

    }

    public class MailNotificationList : ExtList<MailNotification>
    {

    }

    public class MailNotificationView : ExtView<MailNotification>
    {
        public MailNotificationView()
            : base(ThisColumn,
                new Column<string>("NotificationTypes", item =>
                    {
                        // Joins the notification types with "; " and removes the trailing
                        // separator. For example, PnL and FilledOrders give "PnL; FilledOrders",
                        // and no types give an empty cell.
                        var nTypes = new StringBuilder();
                        foreach (var nType in item.MailNotificationTypes)
                            nTypes.Append(nType).Append("; ");

                        if (nTypes.Length >= 2)
                            nTypes.Remove(nTypes.Length - 2, 2);
                        return nTypes.ToString();
                    }),
                new Column<string>("Mail", mn => mn.MailNotificationGroup),
                new ColumnBuilder<MailNotification, DateTime>("Next Run Time").Read(item => item.MailSchedule?.GetNextFireTime() ?? DateTime.MinValue)
                    .Format(FormatScheduleColumnTime)
                    .Build(),
                new Column<string>("Schedule", item => item.MailSchedule == null ? $"Immediate in {item.ImmediateTimeout} min." : item.MailSchedule.ToString()),
                new Column<string>("Last Mail Status", mn => mn.LastMailStatus)
                )
        {
        }

        private static string FormatScheduleColumnTime(DateTime value)
        {
            if (value <= DateTime.MinValue)
                return string.Empty;

            // Uses the current culture's full date and time pattern, so the text follows the
            // user's regional settings.
            return value.ToString(CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern);
        }
    }

    #endregion

    public class MailNotificationScheduler
    {
        /// <summary>
        /// Set only by InitializeMailScheduler; ShowEditorDialog dereferences it without a check,
        /// so initialization has to run first.
        /// </summary>
        private static MailNotificationScheduler _instance;
        private readonly MailSettings _mailSettings;
        private MailNotificationListDialog _editorDialog;
        /// <summary>
        /// Passed to the editor dialog; the add and remove handlers change this same list.
        /// </summary>
        private List<MailNotification> _list;

        private MailNotificationScheduler(MailSettings mailSettings)
        {
            _mailSettings = mailSettings;
        }

        public static void InitializeMailScheduler(MailSettings mailSettings)
        {
            // Later calls keep the first instance and its mail settings, but still reload the
            // schedules from storage.
            if (_instance == null)
            {
                _instance = new MailNotificationScheduler(mailSettings);
            }
            _instance.LoadSchedules();
        }

        public static void ShowEditorDialog(){
            _instance.ShowEditor();
        }

        private void ShowEditor()
        {
            // Each call builds a new dialog over the current list and mail settings.
            _editorDialog = new MailNotificationListDialog(_list, _mailSettings);

            _editorDialog.NotificationAdded += editorDialog_NotificationAdded;
            _editorDialog.NotificationModified += editorDialog_NotificationModified;
            _editorDialog.NotificationRemoved += editorDialog_NotificationRemoved;
            try
            {

                // ShowDialog is modal, so saving happens after the dialog closes. If ShowDialog
                // throws, saving is skipped, but the finally block still unsubscribes and disposes
                // the dialog.
                _editorDialog.ShowDialog();
                MailNotificationScheduleStorage.Save();
            }
            finally
            {
                _editorDialog.NotificationAdded -= editorDialog_NotificationAdded;
                _editorDialog.NotificationModified -= editorDialog_NotificationModified;
                _editorDialog.NotificationRemoved -= editorDialog_NotificationRemoved;
                _editorDialog.Dispose();
                // Clearing the field makes notification_MailSent skip the dialog once it is
                // disposed.
                _editorDialog = null;
            }
        }

        private void editorDialog_NotificationRemoved(MailNotification notification)
        {
            // Undoes what the add handler and LoadSchedules set up before dropping the
            // notification from the list, so it no longer reaches notification_MailSent.
            notification.Deactivate();
            notification.MailStatusChanged -= notification_MailSent;
            _list.Remove(notification);
        }

        private void editorDialog_NotificationModified(MailNotification notification)
        {
            // A modified notification is activated again with the current mail settings. Its
            // MailStatusChanged subscription is left as it is, so no second handler is attached.
            notification.Activate(_mailSettings);
        }

        private void editorDialog_NotificationAdded(MailNotification notification)
        {
            _list.Add(notification);
            notification.Activate(_mailSettings);
            notification.MailStatusChanged += notification_MailSent;
        }

        private void notification_MailSent(object sender, EventArgs e)
        {
            // _editorDialog is null while no editor is open, and then a status change does nothing
            // here.
            _editorDialog?.UpdateDialog();
        }

        private void LoadSchedules()
        {
            _list = MailNotificationScheduleStorage.Load();
            foreach (var mailNotification in _list)
            {
                mailNotification.Activate(_mailSettings);
                mailNotification.MailStatusChanged += notification_MailSent;
            }
        }
    }

    internal class NotifyMailText
    {
        private BRIRETO.Api.ITalriTia Client
        {
            get { return BRIRETO.Clients.WinForms.Classes.Global.Global.Client; }
        }

        public string CreateMailText(MailNotification mailnotification)
        {
            StringBuilder mailtext = new StringBuilder();

            var selectedAob = Accounts.SelectedMultiAssetAob.Value;
            if (selectedAob == null)
            {
                return string.Empty;
            }

            // Each account gets an "Account:" line, then the chosen sections in a fixed order
            // (P/L, filled, working, open positions, cancelled/rejected), then a blank line. The
            // selected account above only decides whether any text is produced; every client
            // account is listed.
            foreach (var acc in Client.Accounts.Get())
            {
                mailtext.AppendFormat("Account: {0}\n", acc.Spec);

                if (mailnotification.MailNotificationTypes.Contains(NotificationType.PnL))
                {
                    AddPnL(mailtext, acc.TotalBalance);
                }

                if (mailnotification.MailNotificationTypes.Contains(NotificationType.FilledOrders))
                {
                    AddList(mailtext, "Filled orders", Client.Orders.Get(), match => match.IsFilled && Equals(match.Account, acc), FormatOrder);
                }
                
                if (mailnotification.MailNotificationTypes.Contains(NotificationType.WorkingOrders))
                {
                    // Working orders are those not yet in a final state; like the other order
                    // sections, they are matched to the account with Equals.
                    AddList(mailtext, "Working orders", Client.Orders.Get(), order => !order.IsFinalState && Equals(order.Account, acc), FormatOrder);
                }

                if (mailnotification.MailNotificationTypes.Contains(NotificationType.OpenPositions))
                {
                    // Positions with a net volume of zero are left out.
                    AddList(mailtext, "Open positions", acc.AvgPositions.Values, position => Equals(position.Account, acc) && position.Net.Volume != 0, FormatPosition);
                }

                if (mailnotification.MailNotificationTypes.Contains(NotificationType.CanceledRejectedOrders))
                {
                    AddList(mailtext, "Cancelled/Rejected orders", Client.Orders.Get(),
                        order =>
                            (order.CurrentState == OrderState.Cancelled || order.CurrentState == OrderState.Rejected) && Equals(order.Account, acc), FormatOrder);
                }
                mailtext.AppendLine();
            }

            // The footer names the application title and the local time the text was built.
            mailtext.AppendFormat("\n\nThis email was generated automatically by {0} at {1}", 
                BRIRETO.Clients.WinForms.Classes.Global.Global.Labeling.AppTitle, DateTime.Now);
            return mailtext.ToString();
        }

        private string FormatPosition(Api.Positions.IPosition pos)
        {
            // The gain is formatted with group separators and two decimals in the current culture;
            // for example, 1234.5 gives 1,234.50 under en-US.
            return string.Format("{0} Net:{1} $P/L:{2}", pos.Contract.Symbol, pos.Net.Volume, pos.Gain.ToString("#,0.00"));
        }

        private string FormatOrder(Api.Orders.IOrder order)
        {
            return string.Format("#{0} {1}", order.ID, order);
        }

        private delegate string Formatter<in T>(T item);

        /// <summary>
        /// Matching items are collected in a separate builder, each indented by two spaces and
        /// formatted by format, or by ToString when format is null. The caption and the items are
        /// written only if at least one item matched, so empty sections don't appear at all.
        /// </summary>
        private void AddList<T>(StringBuilder mailText, string caption, IEnumerable<T> list, Predicate<T> match, Formatter<T> format)
        {
            var isListEmpty = true;
            var builder = new StringBuilder();
            foreach (var item in list)
            {
                if (match(item))
                {
                    isListEmpty = false;
                    builder.AppendLine("  " + (format == null ? item.ToString() : format(item)));
                }
            }

            if (!isListEmpty)
            {
                mailText.AppendLine(caption);
                // builder's text already ends with a newline, so this line and the next leave
                // blank lines after the section.
                mailText.AppendLine(builder.ToString());
                mailText.AppendLine();
            }
        }

        private void AddList<T>(StringBuilder mailText, string caption, IEnumerable<T> list, Predicate<T> match)
        {
            AddList(mailText, caption, list, match, null);
        }

        /// <summary>
        /// Writes six figures from the account's total balance, each as "#,0.00", with padded
        /// labels so the values line up.
        /// </summary>
        private void AddPnL(StringBuilder mailText, Api.Balances.IBalance bal)
        {
            mailText.AppendLine("P/L");
            mailText.AppendFormat("  Realized P/L:  {0:#,0.00}\n", bal.RealizedPnL);
            mailText.AppendFormat("  Open P/L:      {0:#,0.00}\n", bal.OpenPnL);
            mailText.AppendFormat("  Settle P/L:    {0:#,0.00}\n", bal.SettlePnL);
            mailText.AppendFormat("  OTE:           {0:#,0.00}\n", bal.NetLiquidatingValue);
            mailText.AppendFormat("  Cash:          {0:#,0.00}\n", bal.Cash);
            mailText.AppendFormat("  Net Liq:       {0:#,0.00}\n", bal.NetLiq);
            mailText.AppendLine();
        }


    }
}
