/*
 * Defines a user list view with ID, name and online-status columns read from each User.
 */
using BRIRETO.Api.Users;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Classes.Alerts
{
	public class UserView : ExtView<User>
	{
		public UserView()
		{
			AddColumns(new Column<int>("ID", u => u.ID.Value), new Column<string>("Name", u => u.Name), new Column<bool>("Online", u => u.IsOnline));
		}
	}
}
