/*
 * Builds a SingleNotificationPanel for one receiver and gives it a new presenter from a transient
 * factory. Each Create call yields a separate panel and presenter pair, and the presenter is set
 * before the panel is handed back.
 */
using BRIRETO.SimpleInjector;

namespace BRIRETO.Clients.WinForms.Panels.Chat
{
	public class CreateSingleNotificationPanel : ICreateSingleNotificationPanel
	{
		private readonly ITransientFactory<SingleNotificationPanelPresenter> _createSingleNotificationPanelPresenter;

		public CreateSingleNotificationPanel(ITransientFactory<SingleNotificationPanelPresenter> createSingleNotificationPanelPresenter)
		{
			_createSingleNotificationPanelPresenter = createSingleNotificationPanelPresenter;
		}

		public SingleNotificationPanel Create(string receiver)
		{
			var panel = new SingleNotificationPanel(receiver);
			panel.SetPresenter(_createSingleNotificationPanelPresenter.Create());
			return panel;
		}
	}
}
