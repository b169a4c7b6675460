/*
 * Receives a value change as its old and its new double value.
 */
namespace BRIRETO.Clients.WinForms.Controls
{
	public interface ITrackHandler
	{
		void OnValueChanged(double oldValue, double newValue);
	}
}
