using System;

namespace BRIRETO.Common.GenericUndoRedo
{
    //***********************************************
    /// <summary>
    /// Creates and maintains a history of the states to which the subject has folowed.
    /// </summary>
    /// <typeparam name="T">The type of object this history handles</typeparam>
    [Serializable]
    public class UndoRedoHistory<T>
    {
        #region Constants
        private const int DEFAULT_MAX_STACK_SIZE = 100;
        #endregion

        #region members
        private bool _SupportRedo;
        private bool _InUndoRedo;
        #endregion

        #region Protected members
        protected T subject;
        protected RoundStack<IMemento<T>> undoStack;
        protected RoundStack<IMemento<T>> redoStack;
        #endregion

        //********************************************
        public UndoRedoHistory(T subject)
            : this(subject, DEFAULT_MAX_STACK_SIZE)
        {
        }

        //********************************************
        public UndoRedoHistory(T subject, int capacity)
        {
            this._SupportRedo = true;
            this.subject = subject;
            this.undoStack = new RoundStack<IMemento<T>>(capacity);
            this.redoStack = new RoundStack<IMemento<T>>(capacity);
        }

        #region Properties
        //*******************************************
        public bool InUndoRedo
        {
            get { return _InUndoRedo; }
        }

        //*******************************************
        public int UndoCount
        {
            get { return undoStack.Count; }
        }

        //*******************************************
        public int RedoCount
        {
            get { return redoStack.Count; }
        }

        //*******************************************
        public bool SupportRedo
        {
            get { return _SupportRedo; }
            set { _SupportRedo = value; }
        }
        #endregion

        #region Public Methods
        //*******************************************
        /// <summary>
        /// Adds a new memento to the history
        /// </summary>
        /// <param name="m">The memento of the current subject's state to be saved</param>
        public void Do(IMemento<T> m)
        {
            if (_InUndoRedo) 
                throw new InvalidOperationException("Cannot call Do() while in Undo or Redo operations.");
            AddToHistory(m);
        }

        //*******************************************
        private void AddToHistory(IMemento<T> m)
        {
            redoStack.Clear();
            undoStack.Push(m);
        }

        //*******************************************
        /// <summary>
        /// Reverts state to previous available state
        /// </summary>
        public void Undo()
        {
            _InUndoRedo = true;

            IMemento<T> m = undoStack.Pop();
            redoStack.Push(m.Restore(subject, m.ActionName));

            _InUndoRedo = false;
        }

        //*******************************************
        /// <summary>
        /// Reverts to a state forward of an previous undo
        /// </summary>
        public void Redo()
        {
            _InUndoRedo = true;

            IMemento<T> m = redoStack.Pop();
            undoStack.Push(m.Restore(subject, m.ActionName));

            _InUndoRedo = false;
        }

        //*******************************************
        /// <summary>
        /// Determines if there is any history available to undo
        /// </summary>
        public bool CanUndo
        {
            get { return undoStack.Count != 0; }
        }

        //*******************************************
        /// <summary>
        /// Determines if there is any history available to redo
        /// </summary>
        public bool CanRedo
        {
            get { return redoStack.Count != 0; }
        }

        //*******************************************
        /// <summary>
        /// Clears any history UndoRedoHistory is maintaining and resets the state to default
        /// </summary>
        public void Clear()
        {
            undoStack.Clear();
            redoStack.Clear();
        }

        //*******************************************
        /// <summary>
        /// Peeks the IMemento on top of the undo stack
        /// </summary>
        public IMemento<T> PeekUndo()
        {
            if (undoStack.Count > 0)
                return (IMemento<T>)undoStack.Peek();
            return null;
        }

        //*******************************************
        /// <summary>
        /// Peeks the IMemento on top of the redo stack
        /// </summary>
        public IMemento<T> PeekRedo()
        {
            if (redoStack.Count > 0)
                return (IMemento<T>)redoStack.Peek();
            return null;
        }
        #endregion
    }
    //***********************************************
}
