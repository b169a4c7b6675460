/*
 * Holds a value axis's lower limit, upper limit and grid interval, where NaN means automatic.
 * Equality compares all three through GFTools.EqualDouble.
 */
using BRIRETO.Clients.Charts.Converters;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.WinForms.Classes;
using System.ComponentModel;
using System.Drawing.Design;

namespace BRIRETO.Clients.Charts.Profiles
{
	[TypeConverter(typeof(AxisSettingsConverter))]
	public class AxisSettings
	{
		/// <summary>
		/// All three start as NaN, so a new instance is fully automatic.
		/// </summary>
		private double _upperLimit = double.NaN;
		private double _lowerLimit = double.NaN;
		private double _interval = double.NaN;

		#region Constructors and destructor		
		public AxisSettings() { }

		/// <summary>
		/// The arguments are in the order lower, upper, interval. Nothing checks that lower is
		/// below upper.
		/// </summary>
		internal AxisSettings(double l, double u, double i) { LowerBound = l; UpperBound = u; Interval = i; }
		#endregion

		/// Value of upper bound. 'Auto' for automatical vertiacal zoom
		[DisplayName("Upper Limit")]
		[Description("Value of upper bound. 'Auto' for automatical vertiacal zoom")]
		[TypeConverter(typeof(DoubleNanValueConverter))]
		[ValueRange(-1000000, 1000000)]
		[XmlSerializable]
		[Editor(typeof(UIAutoDoubleEditor), typeof(UITypeEditor))]
		public double UpperBound
		{
			get { return _upperLimit; }
			set
			{
				// The early return only skips the assignment; the setter raises no event either
				// way.
				if (value == _upperLimit)
					return;

				_upperLimit = value;
			}
		}

		/// Value of lower bound. 'Auto' for automatical vertiacal zoom
		[DisplayName("Lower Limit")]
		[Description("Value of lower bound. 'Auto' for automatical vertiacal zoom")]
		[TypeConverter(typeof(DoubleNanValueConverter))]
		[ValueRange(-1000000, 1000000)]
		[XmlSerializable]
		[Editor(typeof(UIAutoDoubleEditor), typeof(UITypeEditor))]
		public double LowerBound
		{
			get { return _lowerLimit; }
			set
			{
				if (value == _lowerLimit)
					return;

				_lowerLimit = value;
			}
		}

		/// Interval of grid
		[DisplayName("Interval")]
		[Description("Interval of grid")]
		[TypeConverter(typeof(DoubleNanValueConverter))]
		[XmlSerializable]
		[Editor(typeof(UIAutoDoubleEditor), typeof(UITypeEditor))]
		public double Interval
		{
			get { return _interval; }

			set
			{
				// Any interval whose magnitude is below GFTools.Eps, including zero, is stored as
				// NaN, so a zero grid step becomes automatic.
				if ( global::System.Math.Abs( value ) < GFTools.Eps )
					value = double.NaN;

				if (value == _interval)
					return;

				_interval = value;
			}
		}

		#region Methods
		public override bool Equals( object obj )
		{
			var axisSettings = obj as AxisSettings;

			// Returns false for null or for objects of another type. NaN fields compare however
			// GFTools.EqualDouble treats NaN.
			return axisSettings != null
				&& GFTools.EqualDouble( UpperBound, axisSettings.UpperBound )
				&& GFTools.EqualDouble( LowerBound, axisSettings.LowerBound )
				&& GFTools.EqualDouble( Interval, axisSettings.Interval );
		}

		public override int GetHashCode()
		{
			// Equals compares with a tolerance, so only a constant hash stays consistent with it
			return 0;
		}
		#endregion

	}
}
