/*
 * Exposes a domain Fill through the client IFill interface by passing every property through to
 * the wrapped instance. Values therefore follow the current Fill, including IsActive changes made
 * through FillList.AddOrUpdate.
 */
using System;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Fills;
using BRIRETO.Api.Values.Orders;


namespace BRIRETO.Api.Impl.Orders.Fills
{
    internal class ApiFill : IFill
    {
        private readonly Fill _backing;

        public ApiFill(Fill backing)
        {
            // A null backing is rejected here because every member reads through it.
            if (backing == null)
                throw new ArgumentNullException(nameof(backing));
            _backing = backing;
        }

        public FillID ID
        {
            get { return _backing.ID; }
        }

        public bool IsActive
        {
            get { return _backing.IsActive; }
        }

        public FillType Type
        {
            get { return _backing.Type; }
        }

        public double Price
        {
            get { return _backing.Price; }
        }

        public int Quantity
        {
            get { return _backing.Quantity; }
        }

        public IOrder Order
        {
            // Order and Contract are converted with ToClient on each read rather than stored.
            get { return _backing.Order.ToClient(); }
        }

        public IContract Contract
        {
            get { return _backing.Contract.ToClient(); }
        }

        public double Commission
        {
            get { return _backing.Commission; }
        }

        public string Comments
        {
            get { return _backing.Comments; }
        }

        public DateTime Timestamp
        {
            get { return _backing.Timestamp; }
        }

        /// <summary>
        /// Equality and hashing use only the fill ID, so any IFill with the same ID compares equal
        /// whatever its other fields hold.
        /// </summary>
        public override bool Equals(object obj) => (obj as IFill)?.ID == ID;

        public override int GetHashCode() => ID.GetHashCode();

        public override string ToString() => _backing.ToString();

        public int CompareTo(object obj) => ID.CompareTo((obj as ApiFill)?.ID);
    }
}
