/*
 * Turns an XML element into a time series object by matching the element name against the
 * registered time series contexts. The lookup first tries a match on type name plus key prefix,
 * then a match on name alone. For elements starting with "ES" it then tries the name without those
 * two letters. If all three fail, the element is consumed and None is returned. Types deriving
 * from IndicatorBase use a cached XmlSerializer built with the NTSerializerOverrides overrides,
 * others use Serializer.Get, and the result is tagged with the matched context.
 */
namespace BRIRETO.Clients.Charts.TimeSeries
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Xml;
	using System.Xml.Serialization;

	using BRIRETO.Clients.Charts.Custom.NinjaTrader.Indicator;
	using BRIRETO.WinForms.Storage;
	using LanguageExt;

	internal interface IXmlDeserializeTimeSeriesBase
	{
		Option<TimeSeriesBase> Deserialize(XmlReader reader);
	}

	internal class XmlDeserializeTimeSeriesBase : IXmlDeserializeTimeSeriesBase
	{
		private readonly IGetTimeSeriesContexts _getTimeSeriesContexts;
		private readonly Lazy<XmlAttributeOverrides> _overrides = new Lazy<XmlAttributeOverrides>(() =>
		{
			var serializerOverrides = new NTSerializerOverrides();
			return serializerOverrides.GetOverrides();
		});

		/// <summary>
		/// Static and guarded by a lock, because an XmlSerializer built with attribute overrides is
		/// not cached by the framework. Each type thus gets exactly one, shared across all
		/// instances.
		/// </summary>
		private static readonly Dictionary<Type, XmlSerializer> NinjaTraderSerializers = new Dictionary<Type, XmlSerializer>();

		public XmlDeserializeTimeSeriesBase(IGetTimeSeriesContexts getTimeSeriesContexts)
		{
			_getTimeSeriesContexts = getTimeSeriesContexts;
		}

		public Option<TimeSeriesBase> Deserialize(XmlReader reader) { return Deserialize(reader, reader.Name); }

		private Option<TimeSeriesBase> Deserialize(XmlReader reader, string name)
		{
			return GetMatchingContext(name, GetKeyPrefix(reader))
				.Map(context => Deserialize(context, reader))
				.OrElse(() =>
				{
					var option = GetMatchingContext(name);
					return option.Map(type => Deserialize(type, reader));
				})
				.OrElse(() =>
				{
					if (!IsDundas(reader))
					{
						return Option<TimeSeriesBase>.None;
					}

					var option = GetMatchingContext(GetDundasName(name));
					// The whole element is read out and every occurrence of the full name is
					// replaced by the shortened one. A new reader then parses the text, so "ESFoo"
					// is read as "Foo".
					return option.Map(type => Deserialize(type, GetDundasReader(reader, name, GetDundasName(name))));
				})
				.OrElse(() =>
				{
					// ReadInnerXml moves the reader past the unmatched element, so the caller can
					// continue with what follows it.
					reader.ReadInnerXml();
					return Option<TimeSeriesBase>.None;
				});
		}

		private TimeSeriesBase Deserialize(TimeSeriesContext context, XmlReader currentReader)
		{
			var result = IsNinjaTraderIndicator(context)
							 ? (TimeSeriesBase)GetNinjaTraderSerializer(context.TimeSeriesType).Deserialize(currentReader)
							 : (TimeSeriesBase)Serializer.Get(context.TimeSeriesType).Deserialize(currentReader);

			result.Context = context;

			return result;
		}

		private XmlSerializer GetNinjaTraderSerializer(Type type)
		{
			lock (NinjaTraderSerializers)
			{
				XmlSerializer serializer;
				if (!NinjaTraderSerializers.TryGetValue(type, out serializer))
				{
					serializer = new XmlSerializer(type, _overrides.Value);
					NinjaTraderSerializers[type] = serializer;
				}

				return serializer;
			}
		}

		private bool IsNinjaTraderIndicator(TimeSeriesContext context)
		{
			return context.TimeSeriesType.IsSubclassOf(typeof(IndicatorBase));
		}

		private string GetDundasName(string name)
		{
			return name.Substring(2);
		}

		private static XmlReader GetDundasReader(XmlReader reader, string name, string dundasName)
		{
			var text = reader.ReadOuterXml().Replace(name, dundasName);
			return XmlReader.Create(new StringReader(text));
		}

		private static string GetKeyPrefix(XmlReader reader)
		{
			// The first attribute's value, whatever its name, acts as the key prefix; an element
			// without attributes gives an empty string.
			return reader.AttributeCount > 0 ? reader.GetAttribute(0) : string.Empty;
		}

		private bool IsDundas(XmlReader reader)
		{
			return reader.Name.StartsWith("ES");
		}

		private Option<TimeSeriesContext> GetMatchingContext(string name, string keyPrefix)
		{
			return GetTimeSeriesContexts().Find(context => IsMatchingType(context.TimeSeriesType, name, keyPrefix));
		}

		private Option<TimeSeriesContext> GetMatchingContext(string name)
		{
			return GetTimeSeriesContexts().Find(context => IsMatchingType(context.TimeSeriesType, name));
		}

		private IEnumerable<TimeSeriesContext> GetTimeSeriesContexts()
		{
			return _getTimeSeriesContexts.Get();
		}

		private bool IsMatchingType(Type potentialMatch, string name, string keyPrefix)
		{
			return IsMatchingType(potentialMatch, name) &&
					IsMatchingKeyPrefix(potentialMatch, keyPrefix);
		}

		private bool IsMatchingKeyPrefix(Type potentialMatch, string keyPrefix)
		{
			// A type matches when its prefix equals the element's, or when the element gives no
			// prefix and the type's prefix is one of the two fixed defaults.
			return potentialMatch.GetKeyPrefix() == keyPrefix ||
					(string.IsNullOrEmpty(keyPrefix) && (potentialMatch.GetKeyPrefix() == "CUSTOM" || potentialMatch.GetKeyPrefix() == "TORLAFEN"));
		}

		private bool IsMatchingType(Type potentialMatch, string name)
		{
			// Both the short type name and the namespace-qualified full name are accepted.
			return potentialMatch.Name == name || potentialMatch.FullName == name;
		}
	}
}
