/*
 * Swaps live instances of a custom indicator type for instances built from a new
 * TimeSeriesContext. Replace takes the instances registered under the type's full name and clears
 * that registration. Nested instances are removed from their parent. Each top-level instance is
 * round-tripped through XML, from the old type's serializer into the new context's type. The new
 * instance replaces the old one in its area profile, takes over as source for dependent
 * indicators, and is registered. If the old instance is only a saved default, the new one is saved
 * in its place.
 */
using BRIRETO.Clients.Charts.Custom.Compilation;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.WinForms.Storage;
using LanguageExt;
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace BRIRETO.Clients.Charts.Custom
{
	internal class ReplaceCustomIndicatorInstance : IReplaceCustomIndicatorInstance
	{
		private readonly IGetIndicators _getIndicators;
		private readonly IRemoveIndicators _removeIndicators;
		private readonly IRegisterIndicator _registerIndicator;

		public ReplaceCustomIndicatorInstance(
			IGetIndicators getIndicators,
			IRemoveIndicators removeIndicators,
			IRegisterIndicator registerIndicator)
		{
			_getIndicators = getIndicators;
			_removeIndicators = removeIndicators;
			_registerIndicator = registerIndicator;
		}

		public void Replace(TimeSeriesContext newContext)
		{
			_getIndicators
				.Get(newContext.TypeFullName)
				.IfSome(indicators =>
				{
					// The registration is cleared before the loop, so only the instances that
					// RegisterInstance adds remain afterwards.
					_removeIndicators.Remove(newContext.TypeFullName);

					if (!indicators.Any()) return;

					foreach (var oldIndicator in indicators)
					{
						// A nested instance is not replaced. Its parent drops all internal
						// indicators of the old type.
						if (oldIndicator.ParentIndicator != null)
						{
							(oldIndicator.ParentIndicator as CustomIndicatorInternal)
								?.RemoveInternalIndicators(oldIndicator.GetType());
						}
						else
						{
							ReplaceIndicator(oldIndicator, newContext);
						}
					}
				});

		}

		private void ReplaceIndicator(CustomIndicatorInternal oldIndicator, TimeSeriesContext newContext)
		{
			var stringWriter = SerializeIndicator(oldIndicator);

			// Any failure is only written to the console, and the old indicator is left in
			// whatever state the steps so far produced.
			try
			{
				var newIndicator = DeserializeIndicator(stringWriter, newContext);
				// Only an instance that sits in an area and has a source is swapped in the chart.
				if (oldIndicator.AreaProfile != null && oldIndicator.Source != null)
				{
					newIndicator.Source = oldIndicator.Source;

					try
					{
						oldIndicator.AreaProfile.Add(newIndicator);
					}
					catch
					{
						// The partly added indicator is taken out again, and the rethrow sends the
						// error to the outer catch.
						oldIndicator.AreaProfile.Remove(newIndicator);
						throw;
					}

					foreach (var panelIndicator in oldIndicator.AreaProfile.Profile.Indicators.Where(panelIndicator => panelIndicator.Source == oldIndicator))
					{
						panelIndicator.Source = newIndicator;
					}

					// The old instance is deleted only after every dependent indicator points at
					// the new one.
					oldIndicator.Delete();

					RegisterInstance(newIndicator);
				}
				else if (ChartConfig.Instance.DefaultSeriesProperties.List.Contains(oldIndicator))
				{
					ChartConfig.Instance.DefaultSeriesProperties.Save(newIndicator);
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
		}

		private CustomIndicatorInternal DeserializeIndicator(StringWriter stringWriter, TimeSeriesContext context)
		{
			var deserializer = Serializer.Get(context.TimeSeriesType);
			var indicator = (CustomIndicatorInternal)deserializer.Deserialize(new StringReader(stringWriter.ToString()));
			indicator.Context = context;
			return indicator;
		}

		private StringWriter SerializeIndicator(CustomIndicatorInternal indicator)
		{
			var stringWriter = new StringWriter();
			var type = indicator.GetType();
			var serializer = Serializer.Get(type);
			// The old type's entry is removed from Serializer right after its serializer is taken,
			// and that serializer is still used for this write.
			Serializer.Delete(type);
			serializer.Serialize(stringWriter, indicator);
			return stringWriter;
		}

		internal void RegisterInstance(CustomIndicatorInternal indicator)
		{
			_registerIndicator.Register(indicator);
		}
	}
}
