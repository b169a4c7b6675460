namespace BRIRETO.Common.GenericUndoRedo
{
    /// <summary>
    /// An interface to represent methods required for supporting Undo/Redo in an application.
    /// The "Restore" method is always presumed to be the Undo method.
    /// </summary>
    public interface IMemento<T>
    {
		IMemento<T> Restore(T target, string actionName);
		string ActionName { get; set; }
    }
}
