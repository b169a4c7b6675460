/*
 * Applies the same subscription bookkeeping as QuoteExtList on top of BaseQuoteList. Added or
 * inserted contracts get a price subscription by ID after the base call, and removed ones are
 * unsubscribed before it. Load unsubscribes the old items, loads the new ones, then subscribes
 * them. This list attaches no event handlers and does not check for a missing client.
 */
using System.Collections.Generic;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.Clients.WinForms.Views.Quotes;


namespace BRIRETO.Clients.DdeApi.Views.Quotes;

public class QuoteList : BaseQuoteList
{
	ITalriTia Client => Global.Client;

	public override void Add(IContract item) {
		base.Add(item);
		Subscribe(item);
	}

	public override void AddRange(IEnumerable<IContract> col) {
		base.AddRange(col);
		Subscribe(col);
	}

	public override void Insert(int index, IContract item) {
		base.Insert(index, item);
		Subscribe(item);
	}

	public override bool Remove(IContract item) {
		Unsubscribe(item);
		return base.Remove(item);
	}

	public override void RemoveAt(int index) {
		// The item is read before removal, since the index then refers to a different contract.
		Unsubscribe(this[index]);
		base.RemoveAt(index);
	}

	public override void Load(IEnumerable<IContract> list) {
		Unsubscribe(this);
		base.Load(list);
		Subscribe(list);
	}

	void Unsubscribe(IEnumerable<IContract> col) {
		foreach (var contract in col)
			Unsubscribe(contract);
	}

	void Unsubscribe(IContract contract) {
		Client.UnsubscribePrice(contract);
	}

	void Subscribe(IEnumerable<IContract> col) {
		foreach (var contract in col)
			Subscribe(contract);
	}

	void Subscribe(IContract contract) {
		Client.Subscriptions.Price.Subscribe(contract.ID);
	}
}
