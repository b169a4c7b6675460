/*
 * Wraps a double that reports every assignment, with the old and new values, to the handler given
 * at construction.
 */
namespace BRIRETO.Clients.WinForms.Controls
{
	public class Tracked
	{
		double _value;
		public event ValueChangedEvent ValueChanged;
		public Tracked(ITrackHandler h)
		{
			ValueChanged += h.OnValueChanged;
		}
		static public implicit operator double(Tracked val)
		{
			return val._value;
		}
		public double Value
		{
			get { return _value; }
			set {
				// The event fires on every set, even when the new value equals the old one.
				double original = _value;
				_value = value;
				ValueChanged?.Invoke(original, _value);
			}
		}
	}
}
