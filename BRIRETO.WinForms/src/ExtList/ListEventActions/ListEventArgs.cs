/*
 * Immutable record of one list change: its action kind, index and item.
 */
namespace BRIRETO.WinForms.ExtList.ListEventActions {
	public class ListEventArgs<T> {
		public readonly ListActionType ActionType;
		public readonly int Index;
		public readonly T Item;

		public ListEventArgs(ListActionType action, int index, T item) {
			ActionType = action;
			Index = index;
			Item = item;
		}

		/// <summary>
		/// Builds a Reset starting at the given index, with Item left at its default.
		/// </summary>
		public ListEventArgs(int from) {
			ActionType = ListActionType.Reset;
			Index = from;
		}
	}
}
