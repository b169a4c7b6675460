using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking;
using System;
using System.ComponentModel;
using System.Globalization;

namespace BRIRETO.Clients.Charts.Panels
{
	public partial class ChartPanel : BasePanel, IManualDropView
	{
#region types

		public delegate void CustomInitialRequestEvent(Timeframe timeframe, ref double Days);

		public delegate Custom.Utils.DataRange CustomInitialRequestEvent2(Timeframe timeframe);

		public enum StrategyHostUpdateType { Enabled, Disabled, Configured, CaseClicked }

		private enum UpdateQtyMode { KeepValue, ResetToIncrement }

		[TypeConverter(typeof(IndicatorStubTypeConverter))]
		private class IndicatorStub : IComparable<IndicatorStub>, IComparable
		{
			public readonly TimeSeriesContext TimeSeriesContext;
			private readonly string _name;

			public IndicatorStub(TimeSeriesContext timeSeriesContext, bool isCustomList)
			{
				this.TimeSeriesContext = timeSeriesContext;
				this._name = isCustomList && "Custom Indicators" == this.TimeSeriesContext.Category ? this.TimeSeriesContext.Name : this.TimeSeriesContext.Category + @"|" + this.TimeSeriesContext.Name;
			}

			private static int countOfChar(string s, char ch)
			{
			    int result = 0,
				    pos = 0;
				while ((pos = s.IndexOf(ch, pos)) != -1)
				{
					++pos;
					++result;
				}

				return result;
			}

			/// <summary>
			/// Returns a System.String that represents this instance.
			/// </summary>
			/// <returns>
			/// A System.String that represents this instance.
			/// </returns>
			public override string ToString()
			{
				return _name;
			}

			#region IComparable<IndicatorStub>

			/// <summary> Compares the current object with another object of the same type.</summary>
			/// <returns>
			/// A value that indicates the relative order of the objects being compared. The return value has the following meanings: Value Meaning Less than zero This object is less than the <paramref name="other" /> parameter.Zero This object is equal to <paramref name="other" />. Greater than zero This object is greater than <paramref name="other" />. </returns>
			/// <param name="other">An object to compare with this object.</param>
			public int CompareTo(IndicatorStub other)
			{
				int result = @countOfChar( _name, '|' ).CompareTo( @countOfChar( other._name, '|' ) );
				if ( 0 == result )
					result = this._name.CompareTo( other._name );

				return result;
			}

			#endregion

			#region IComparable implementation

			/// <summary> Compares the current instance with another object of the same type and returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object. </summary>
			/// <returns>
			/// A value that indicates the relative order of the objects being compared. The return value has these meanings: Value Meaning Less than zero  This instance precedes <paramref name="obj" /> in the sort order.Zero This instance occurs in the same position in the sort order as <paramref name="obj" />.Greater than zero This instance follows <paramref name="obj" /> in the sort order. </returns>
			/// <param name="obj">An object to compare with this instance.</param>
			public int CompareTo(object obj)
			{
				var other = obj as IndicatorStub;
				return this.CompareTo( other );
			}

			#endregion
		}

		private class IndicatorStubTypeConverter : LocalizedTypeConverter
		{
			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
				return sourceType != typeof( string ) && base.CanConvertFrom( context, sourceType );
			}

			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				return destinationType == typeof( string ) ? true : base.CanConvertTo( context, destinationType );
			}

			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				if ( destinationType == typeof( string ) )
				{
					if ( value == null )
						return null;

					string s = value.ToString();

					if ( s.IndexOf( '|' ) != -1 )
					{
						string[] vals = s.Split( '|' );

						for ( int i = 0; i < vals.Length; ++i )
						{
							vals[i] = Resources.LocalizeIf( vals[i] );
						} // for

						return string.Join( @"|", vals );
					}
										
					return 
						Resources.Localize( s );
				} // if

				return base.ConvertTo( context, culture, value, destinationType );
			}
		}
	#endregion
	}
}
