/*
 * Builds a SingleChatPanel for one receiver and gives it its own presenter from a transient
 * factory, so each panel made by Create has a separate presenter instance.
 */
using BRIRETO.SimpleInjector;

namespace BRIRETO.Clients.WinForms.Panels.Chat
{
	public class CreateSingleChatPanel : ICreateSingleChatPanel
	{
		private readonly ITransientFactory<SingleChatPanelPresenter> _createSingleChatPanelPresenter;

		public CreateSingleChatPanel(ITransientFactory<SingleChatPanelPresenter> createSingleChatPanelPresenter)
		{
			_createSingleChatPanelPresenter = createSingleChatPanelPresenter;
		}
		
		/// <summary>
		/// The presenter is set before the panel is returned, so callers never get a panel without
		/// one.
		/// </summary>
		public SingleChatPanel Create(string receiver)
		{
			var panel = new SingleChatPanel(receiver);
			panel.SetPresenter(_createSingleChatPanelPresenter.Create());
			return panel;
		}
	}
}
