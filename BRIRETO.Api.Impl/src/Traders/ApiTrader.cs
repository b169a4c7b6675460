/*
 * Wraps a domain Trader as the client-facing ITrader. Identity, name, contact, category and
 * properties are read straight from it, and its orders are converted through
 * DomainToClientTransforms on every read. Equality and hashing go by ID alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Traders;
using BRIRETO.Api.Traders.Categories;

namespace BRIRETO.Api.Impl.Traders
{
    /// <summary>Класс трейдера со стороны клиентских приложений</summary>
    internal class ApiTrader : ITrader
    {
        private readonly Trader _backing;

        public ApiTrader(Trader backing)
        {
            _backing = backing ?? throw new ArgumentNullException(nameof(backing));
        }

        /// <summary>Идентификатор</summary>
        public BRIRETO.Api.Users.UserID ID => _backing.ID;

        /// <summary>Короткое имя</summary>
        public string Name => _backing.Name;

        /// <summary>Контактная информация</summary>
        public string Contact => _backing.Contact;

        /// <summary>Категория</summary>
        public TraderCategory Category => _backing.Category;

        /// <summary>
        /// Builds a new list on each access, so callers get a converted snapshot of the orders, not
        /// a live view.
        /// </summary>
        public IReadOnlyList<BRIRETO.Api.Orders.IOrder> Orders =>
            _backing.Orders.Select(DomainToClientTransforms.ToClient).ToList();

        public IReadOnlyDictionary<string, string> Properties => _backing.Properties;

        public override bool Equals(object obj)
        {
            // Any ITrader with the same ID counts as equal, whatever its concrete type, which
            // keeps Equals consistent with GetHashCode.
            return (obj as ITrader)?.ID == ID;
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        public override string ToString() => Name;
    }
}
