/*
 * A combo box offering a fixed order of AreaScale values, with Stock optionally excluded.
 */
using BRIRETO.Clients.Charts;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.WinForms.ExtCombo;

namespace BRIRETO.Clients.Charts.Custom.Dialogs.Rapid
{
	internal class ScaleComboBox : EnumExtCombo<AreaScale>
	{
		/// <summary>
		/// Starts true, but _ExcludeItems is only set when IncludeStock is assigned.
		/// </summary>
		private bool _includeStock = true;

		public ScaleComboBox ()
			: base(new[] { AreaScale.Any, AreaScale.Stock, AreaScale.Price, AreaScale.Free, AreaScale.Percent, AreaScale.Volume }, ExtCombo<AreaScale>.DefaultFormatter)
		{
		}

		public bool IncludeStock
		{
			get { return _includeStock; }
			set
			{
				_includeStock = value;
				// False makes Stock the only excluded item, and true excludes nothing.
				_ExcludeItems = _includeStock ? new AreaScale[0] : (new[] { AreaScale.Stock });
			}
		}
	}
}
