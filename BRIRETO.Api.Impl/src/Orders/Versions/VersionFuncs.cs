/*
 * Extension helpers on Version: conversion to the outgoing OrderVersionMsg, and the readable text
 * used by Version.ToString and ApiVersion. The text combines side, quantity, contract and the type
 * and price string from StringFuncs. It then appends start and end times and any trailing-stop or
 * iceberg data.
 */
using System;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Contracts.Compounds;
using BRIRETO.Api.Impl.Contracts.Prices;
using BRIRETO.Api.Impl.Strings;
using BRIRETO.Api.Msgs.Order.Received.Accounts;
using BRIRETO.Api.Msgs.Orders;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.ExtendedData;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Domain.Common;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Orders.Versions
{
	internal static class VersionFuncs
	{
		public static OrderVersionMsg ToMessage(this Version version)
		{
			// Comments are cut to 64 characters. Bid and ask come from the contract's current
			// price and are null when there is no contract or no price yet.
			return new OrderVersionMsg
			{
				OrderID = version.Order.ID.Value,
				Quantity = version.Quantity,
				Type = version.Type,
				Price = version.Price.ToNullable(),
				Price2 = version.Price2.ToNullable(),
				DeltaTicks = version.DeltaTicks.ToNullable(),
				DeltaTicks2 = version.DeltaTicks2.ToNullable(),
				Comments = version.Comments?.Truncate(64),
				Flags = version.Flags,
				ExecInst = version.ExecInst,
				Start = version.Start.ToNullable(),
				End = version.End.ToNullable(),
				BidPrice = version.Order.Contract?.CurrentPrice.Map(p => p.BidPrice).ToNullable(),
				AskPrice = version.Order.Contract?.CurrentPrice.Map(p => p.AskPrice).ToNullable()
			};
		}

		public static string GetTypePriceString(this Version version)
		{
			return StringFuncs.GetTypePriceString(version.Type, version.Order.Contract, version.Price, version.Price2, version.Flags, version.ExecInst);
		}

		internal static string ToString(this Version version)
		{
			// An order built on a custom compound with no contract is described by the contract
			// the compound creates, followed only by the type and price.
			if(version.Order.Contract == null && version.Order.CustomCompound.IsSome)
				return $"{version.Order.CustomCompound.ValueUnsafe().CreateContract()} {version.GetTypePriceString()}";

			// With a contract, the side's enum name is expanded at its camel-case boundaries;
			// without one, the raw enum name is used.
			return $"{(version.Order.Contract != null ? Tools.ExpandCamelCasing(version.Order.Side.ToString()) : version.Order.Side.ToString())} " +
				$"{version.Quantity} {version.Order.Contract} {version.GetTypePriceString()}" +
				FormatExecutionTime(" at ", version.Start) + FormatExecutionTime(" until ", version.End) +
				version.TrailingStopData.Map(ts => $" {ts}").IfNone("") +
				version.IcebergData.Map(ice => $" {ice}").IfNone("");
		}

		private static String FormatExecutionTime(string prefix, Option<DateTime> timestamp)
		{
			// Times are shown in local time: a time falling today shows only the long time string,
			// while any other day shows the full date and time. None gives an empty string, so
			// nothing is appended.
			return timestamp.Map(time => time.ToLocalTime()).Map(time => prefix + (time.Date == DateTime.Today ? time.ToLongTimeString() : time.ToString())).IfNone("");
		}
	}
}
