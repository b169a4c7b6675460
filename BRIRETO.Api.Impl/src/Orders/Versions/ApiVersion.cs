/*
 * Adapts a domain Version to the client-facing IVersion by forwarding each property to the wrapped
 * instance. LanguageExt Option values become nullable values, or null references when None.
 * Equality, hashing and ordering are all keyed on the version ID, so two wrappers around different
 * objects with the same ID are treated as the same version.
 */
using System;
using BRIRETO.Api.Impl.Orders.Commands;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Orders.ExtendedData;
using BRIRETO.Api.Orders.Versions;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Orders;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;


namespace BRIRETO.Api.Impl.Orders.Versions
{
	internal class ApiVersion : IVersion
	{
		public VersionID ID => _backing.ID;
		public OrderType Type => _backing.Type;
		/// <summary>
		/// A null domain command becomes None through Prelude.Optional, so the result stays null;
		/// otherwise DomainToClientTransforms converts it to its client form.
		/// </summary>
		public ICommand Command => Prelude.Optional(_backing.Command).Map(DomainToClientTransforms.ToClient).ValueUnsafe();
		public int Quantity => _backing.Quantity;
		public double? Price => _backing.Price.ToNullable();
		public double? Price2 => _backing.Price2.ToNullable();
		public OrderFlags Flags => _backing.Flags;
		public string Comments => _backing.Comments;
		public DateTime? Start => _backing.Start.ToNullable();
		public DateTime? End => _backing.End.ToNullable();
		/// <summary>
		/// ValueUnsafe yields null when the option is None, so callers get null rather than an
		/// exception.
		/// </summary>
		public IcebergData IcebergData => _backing.IcebergData.ValueUnsafe();
		public int? DeltaTicks => _backing.DeltaTicks.ToNullable();
		public int? DeltaTicks2 => _backing.DeltaTicks2.ToNullable();
		public ExecInst ExecInst => _backing.ExecInst;
		public TrailingStopData TrailingStopData => _backing.TrailingStopData.ValueUnsafe();


		public string GetTypePriceString()
		{
			return _backing.GetTypePriceString();
		}

		public ApiVersion(Version backing)
		{
			_backing = backing ?? throw new ArgumentNullException(nameof(backing));
		}

		public override bool Equals(object obj)
		{
			// Any IVersion with a matching ID counts as equal, not only another ApiVersion
			// wrapper.
			return ((obj as IVersion)?.ID == ID);
		}

		public override int GetHashCode()
		{
			return ID.GetHashCode();
		}

		public override string ToString()
		{
			return _backing.ToString();
		}

		public int CompareTo(object obj)
		{
			// Unlike Equals, only an ApiVersion supplies an ID here; any other object passes null
			// to VersionID.CompareTo.
			return ID.CompareTo((obj as ApiVersion)?.ID);
		}


		private readonly Version _backing;
	}
}
