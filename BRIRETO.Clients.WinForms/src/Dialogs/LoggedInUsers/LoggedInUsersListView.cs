/*
 * Pairs a base list of sessions with LoggedInUsersExtView to display logged-in user sessions.
 */
using BRIRETO.Api.Connection.Sessions;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Dialogs.LoggedInUsers
{
    public class LoggedInUsersListView : ExtListView<LoggedInUserSession, BaseExtList<LoggedInUserSession>, LoggedInUsersExtView>
    {
    }
}
