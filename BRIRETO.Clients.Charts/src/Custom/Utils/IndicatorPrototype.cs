/*
 * An XML-serializable description of a library indicator: its name, formula, category, code kind,
 * scales, parameters and output series. Parameter and SeriesDef write C# member declarations as
 * text lines into a TextWriter. The Expression property treats the first series as the main plot
 * and creates a default line plot when there is none.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.Custom.Utils.ExpressionParameters;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Expressions;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.Charts.TimeSeries;

namespace BRIRETO.Clients.Charts.Custom.Utils
{
	public class IndicatorPrototype
	{
		[XmlSerializable, XmlAttribute] public string Name = string.Empty;
		[XmlSerializable, XmlAttribute] public string Formula = string.Empty;
		[XmlSerializable, XmlAttribute] public string Category = string.Empty;
		[XmlSerializable, XmlAttribute] public CodeKind Kind;
		[XmlSerializable, XmlAttribute] public AreaScale ResultScale = AreaScale.Any;
		[XmlSerializable, XmlAttribute] public AreaScale SourceScale;
		[XmlSerializable]
		public List<Parameter> Parameters = new List<Parameter>();
		[XmlSerializable]
		public List<SeriesDef> Series = new List<SeriesDef>();

		[XmlSerializable]
		public class Parameter : IComparable<Parameter>
		{
			private static int ID_Counter;
			/// <summary>
			/// Each parameter takes the next number from a static counter, so CompareTo orders
			/// parameters by creation.
			/// </summary>
			private readonly int ID = ID_Counter++;
			[XmlAttribute] public string Name = "Window";
			[XmlAttribute] public string DisplayName = string.Empty;
			[XmlAttribute] public string Type = "int"; // || series || expression || color
			[XmlAttribute] public string Default = "15";

			internal void Generate(TextWriter writer, bool inclAttribute)
			{
				bool isSeries = Type == "series";
				bool isExpression = Type == "expression";
				// "series" maps to ExpressedParameterSeries, "expression" to
				// ExpressedParameterDouble and "color" to StoredColor. Any other Type, such as
				// "int", is written verbatim as the C# type name.
				string typeName = isSeries ? typeof(ExpressedParameterSeries).Name : isExpression ? typeof(ExpressedParameterDouble).Name : Type == "color" ? typeof(StoredColor).Name : Type;

				if (inclAttribute)
				{
					string category = Type == "color" ? "Appearance" : "Data";
					writer.WriteLine("\t\t[XmlSerializable, Category(\"{0}\")]", category);
					if (!string.IsNullOrEmpty(DisplayName))
						writer.WriteLine("\t\t[DisplayName(\"{0}\")]", DisplayName.Replace("\\", "\\\\").Replace("\"", "\\\""));
				}

				string defVal = Default;
				// Series and expression defaults become string literals that the types' string
				// conversions turn into parameters. Other defaults are written as raw code: Name
				// "Window", Type "int" and Default "15" give "public int Window = 15;".
				if (isExpression || isSeries)
					defVal = "\"" + defVal + "\"";
				writer.WriteLine("\t\tpublic {0} {1} = {2};", typeName, Name, defVal);
			}

			public int CompareTo(Parameter other)
			{
				return ID.CompareTo(other.ID);
			}

			internal void GenerateInput(TextWriter writer)
			{
				string typeName = typeof(Series).Name;
				writer.WriteLine("\t\t[Browsable(false)]");
				// This writes a hidden read-only Series property, named after the parameter, that
				// returns InputData.
				writer.WriteLine("\t\tpublic {0} {1} {{ get {{ return InputData; }} }}", typeName, Name);
			}
		}

		internal string Expression
		{
			get { return Series.Count > 0 ? Series[0].Expression : string.Empty; }
			set
			{
				// The setter creates a "Plot" line series with an empty color when none exists, so
				// an assigned expression always has a first series to live in.
				if (Series.Count == 0)
				{
					var series = new SeriesDef(new SubseriesDef("Plot", new ChartStyle(SeriesChartType.Line, Color.Empty)), string.Empty);
					series.Style.Properties.Color = (StoredColor)Color.Empty;
					Series.Add(series);
				}
				Series[0].Expression = value;
			}
		}

		[XmlSerializable]
		public class SeriesDef
		{
			public SubseriesDef	Style = new SubseriesDef();
			public string		Expression = string.Empty;

			public SeriesDef() {}

            public SeriesDef(SubseriesDef Style, string Expression)
            {
                this.Style = Style;
                this.Expression = Expression;
            }

            internal SeriesDef Clone()
            {
                // Style is cloned and the expression string is shared between the two definitions.
                return new SeriesDef(Style.Clone(), Expression);
            }

			internal void Generate(TextWriter writer, int i, string context)
			{
				// This writes a protected Series property whose name a Tools helper derives from
				// Style.Name plus "Series". With an empty context and i = 2, its getter returns
				// RArray[2].
				writer.WriteLine("\t\tprotected {0} {1}", typeof(Series).Name, Tools.ObfuscatedFormula(Style.Name + "Series"));
				writer.WriteLine("\t\t{");
				writer.WriteLine("\t\t\tget");
				writer.WriteLine("\t\t\t{");
				writer.WriteLine("\t\t\t\treturn {0}RArray[{1}];", context, i);
				writer.WriteLine("\t\t\t}");
				writer.WriteLine("\t\t}");
			}
		}
	}
}
