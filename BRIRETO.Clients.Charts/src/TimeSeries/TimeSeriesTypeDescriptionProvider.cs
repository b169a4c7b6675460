/*
 * Hands the component model a fresh TimeSeriesTypeDescriptor for each requested type and instance,
 * so property lists for time series come from that descriptor.
 */
namespace BRIRETO.Clients.Charts.TimeSeries
{
	using System;
	using System.ComponentModel;

	internal class TimeSeriesTypeDescriptionProvider : TypeDescriptionProvider
	{
		public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance) { return new TimeSeriesTypeDescriptor(objectType, instance); }
	}
}
