/*
 * Defines the task manager's columns: account, order text, confirmation, next execution time and
 * schedule. TaskColorer sets the row colors. Times are shown in the current culture's full
 * date-time pattern.
 */
using System;
using System.Globalization;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Columns;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Dialogs.TaskManager
{
    public class TaskView : ExtView<Task>
    {
        public TaskView()
            : base(Singleton<TaskColorer>.Instance, new IColumn<Task>[]
            {
                new ColumnBuilder<Task, string>("Account")
                    .Read(t => t.AccountName)
                    .Build(),
                new ColumnBuilder<Task, string>("Order")
                    .Read(t => t.OrderString)
                    .Build(),
                new ConfirmColumn(),
                new ColumnBuilder<Task, DateTime>("Next Execution Time")
                    .Read(item => item.Schedule?.GetNextFireTime() ?? DateTime.MinValue)
                    .Format(FormatScheduleColumnTime)
                    .Build(),
                new ColumnBuilder<Task, Schedule>("Schedule")
                    .Read(t => t.Schedule)
                    .Build()
            })
        {
        }

        private static string FormatScheduleColumnTime(DateTime value)
        {
            // DateTime.MinValue is the marker for a missing schedule.
            if (value == DateTime.MinValue)
            {
                return "Never";
            }
            return value.ToString(CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern);
        }

        /// <summary>
        /// Sorting and filtering go by the bool, while the cell shows a localized Yes or No.
        /// </summary>
        private class ConfirmColumn : Column<bool>
        {
            public ConfirmColumn()
                : base("Confirmation", t => t.IsConfirm)
            {
            }

            public override string GetString(Task item)
            {
                return Resources.Localize(item.IsConfirm ? "Yes" : "No");
            }
        }
    }
}
