/*
 * Sets up the list view of logged-in user sessions. It has a base column sorted by the nested
 * comparer, plus application name, login time and host columns.
 */
using BRIRETO.Api.Connection.Sessions;
using BRIRETO.Clients.WinForms.Classes.Columns;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.WinForms.ExtList.Views;
using System.Collections.Generic;

namespace BRIRETO.Clients.WinForms.Dialogs.LoggedInUsers
{
    public class LoggedInUsersExtView : ExtView<LoggedInUserSession>
    {
        /// <summary>
        /// The nested Comparer goes into the base column's style, so sessions sort by login time
        /// first and then by application name.
        /// </summary>
        public LoggedInUsersExtView() : base(new ThisColumn<LoggedInUserSession>(
            new ColumnStyle<LoggedInUserSession>(new Comparer())))
        {
            AddColumns(
                new ColumnBuilder<LoggedInUserSession, string>("Application Name").Read(session => session.ApplicationName).Build(),
                new ColumnBuilder<LoggedInUserSession, System.DateTime>("Login Time").Read(session => session.LoginTime).Format(BRIRETO.WinForms.ExtList.Formats.UTCTodaysTimeFormatter.Format_).Build(),
                new ColumnBuilder<LoggedInUserSession, string>("Host").Read(session => session.Host).Build()
            );
        }

        #region Comparer
        private class Comparer : IComparer<LoggedInUserSession>
        {
            public int Compare(LoggedInUserSession x, LoggedInUserSession y)
            {
                var result = x.LoginTime.CompareTo(y.LoginTime);
                if (result != 0)
                {
                    return result;
                }
                // Only sessions with equal login times reach this culture-sensitive string
                // comparison.
                return x.ApplicationName.CompareTo(y.ApplicationName);
            }
        }
        #endregion
    }
}
