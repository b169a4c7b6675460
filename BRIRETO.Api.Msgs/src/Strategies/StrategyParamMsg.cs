/*
 * Holds one strategy parameter as a name, a type tag, a string value and optional child
 * parameters, and converts between typed values and that string form. FormatValue turns a typed
 * value into the stored string, UnformatValue parses the string back by the same type tag, and
 * GetValueType reports which CLR type a type tag maps to.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Values.Strategies;

namespace BRIRETO.Api.Msgs.Strategies
{
	public class StrategyParamMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public string Name;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public ServerStrategyParamType Type;
		[BRIRETO.ProtoSharp.Tags.Tag(3)] public string Value;
		[BRIRETO.ProtoSharp.Tags.Tag(4)] public List<StrategyParamMsg> Children;

		/// <summary>
		/// Parses this instance's own Value by its Type field; enumType matters only when Type is
		/// Enum.
		/// </summary>
		public object UnformatValue(Type enumType)
		{
			return UnformatValue(Type, Value, enumType);
		}

		public static string FormatValue(ServerStrategyParamType type, object value)
		{
			// Object parameters and null values have no string form, so both give null.
			if (type == ServerStrategyParamType.Object || value == null)
			{
				return null;
			}

			switch (type)
			{
				case ServerStrategyParamType.Integer:
				case ServerStrategyParamType.Long:
				case ServerStrategyParamType.Double:
				case ServerStrategyParamType.Boolean:
				case ServerStrategyParamType.String:
				case ServerStrategyParamType.Enum:
					return value.ToString();
				case ServerStrategyParamType.DateTime:
					// A DateTime is stored as its tick count, for example new DateTime(1) formats
					// as "1", and UnformatValue rebuilds it with new DateTime(long.Parse); the
					// Kind is not kept.
					return ((DateTime)value).Ticks.ToString();
				default:
					throw new ArgumentOutOfRangeException("type", "Invalid param type.");
			}
		}

		public static object UnformatValue(ServerStrategyParamType type, string value, Type enumType)
		{
			if (type == ServerStrategyParamType.Object || value == null)
			{
				return null;
			}

			switch (type)
			{
				case ServerStrategyParamType.Integer:
					return int.Parse(value);
				case ServerStrategyParamType.Long:
					return long.Parse(value);
				case ServerStrategyParamType.Double:
					return double.Parse(value);
				case ServerStrategyParamType.Boolean:
					return bool.Parse(value);
				case ServerStrategyParamType.String:
					return value;
				case ServerStrategyParamType.Enum:
					// With no enum type, the raw name string is returned; otherwise Enum.Parse
					// converts it and throws on a name the enum does not define.
					return enumType == null ? value : Enum.Parse(enumType, value);
				case ServerStrategyParamType.DateTime:
					return new DateTime(long.Parse(value));
				default:
					throw new ArgumentOutOfRangeException("type", "Invalid param type.");
			}
		}

		public static Type GetValueType(ServerStrategyParamType type)
		{
			switch (type)
			{
				case ServerStrategyParamType.Integer:
					return typeof(int);
				case ServerStrategyParamType.Long:
					return typeof(long);
				case ServerStrategyParamType.Double:
					return typeof(double);
				case ServerStrategyParamType.Boolean:
					return typeof(bool);
				case ServerStrategyParamType.String:
				// Enum parameters report string as their type, which matches what UnformatValue
				// returns when no enum type is given; Object has no case here and throws.
				case ServerStrategyParamType.Enum:
					return typeof(string);
				case ServerStrategyParamType.DateTime:
					return typeof(DateTime);
				default:
					throw new ArgumentOutOfRangeException("type", "Invalid param type.");
			}
		}
	}
}
