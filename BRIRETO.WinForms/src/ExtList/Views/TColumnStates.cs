/*
 * Holds one view's saved column states, its named templates and the name of its default template,
 * matched to the view's columns by title. States start as a default list that the first Add
 * discards. ReadState and ReadNextState load them from XML, and ReCreateColumnsState rebuilds them
 * against the current columns. Enumeration triggers that rebuild when there are fewer states than
 * columns and no copy is pending. The migrateState callback runs on states read from XML, on
 * template states, and on old states before a rebuild matches them by title.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.WinForms.Storage;

namespace BRIRETO.WinForms.ExtList.Views
{
    public class TColumnStates<T, TState> : ColumnStates, ICollection<TState> where T : class where TState : ColumnStateBase, new()
    {
        private readonly ExtView<T> _columnView;
        private readonly Action<TState> _migrateState;
        protected List<TState> States = new List<TState>();
        /// <summary>
        /// True while States holds nothing added explicitly; the next Add clears States first and
        /// turns it off.
        /// </summary>
        private bool _default = true;

        public TColumnStates(ExtView<T> columnView) : this(columnView, s => { })
        {
        }

        public TColumnStates(ExtView<T> columnView, Action<TState> migrateState)
        {
            _columnView = columnView;
            Templates = new List<ColumnStatesTemplate<TState>>();
            _migrateState = migrateState;
        }

        public List<ColumnStatesTemplate<TState>> Templates { get; set; }
        public string DefaultTemplateName { get; set; }

        public void Add(TState item)
        {
            if (_default)
            {
                States.Clear();
                _default = false;
            }

            // A state is kept only when the view has a column with the same title, so states for
            // missing columns are dropped.
            if (_columnView[item.Title] != null)
                States.Add(item);
        }

        public void AddRange(IEnumerable<TState> list)
        {

            foreach (var state in list)
                Add(state);
        }

        public virtual void Clear()
        {
            States.Clear();
        }

        public bool Contains(TState item)
        {
            return false;
        }

        public void CopyTo(TState[] array, int arrayIndex)
        {
            for (var i = 0; i < Count; i++)
                array[arrayIndex + i] = States[i];
        }

        public int Count => States.Count;


        public void ReCreateColumnsState()
        {
            // Sets _default again when States was empty, so a later Add discards the rebuilt list.
            _default = States.Count == 0;
            var oldStates = new List<TState>(States);
            var columns = new List<IColumn<T>>(_columnView.Columns);
            States.Clear();
            // Example with old states [B, A] and columns [A, B, C]: fixed order gives [A, B, C],
            // reusing A and B, while otherwise the saved order wins and gives [B, A, C]. States
            // without a matching column are dropped in both cases.
            if (_columnView.UnchangingOrder)
            {
                oldStates.ForEach(_migrateState);
                foreach (var column in columns)
                {
                    var state = oldStates.Find(test => (string.Compare(test.Title, column.Title) == 0)) ?? GetNewState(column);
                    States.Add(state);
                }
            }
            else
            {
                foreach (var state in oldStates)
                {
                    _migrateState(state);
                    var title = state.Title;
                    var col = columns.Find(test => (string.Compare(title, test.Title) == 0));
                    if (col != null)
                    {
                        // Removing the matched column means a second saved state with the same
                        // title finds no column and is dropped.
                        columns.Remove(col);
                        States.Add(state);
                    }
                }

                foreach (var column in columns)
                {
                    States.Add(GetNewState(column));
                }
            }
        }

        public void CheckCurrentViewBeforeRead()
        {
            // UpdateFlag, set by ColumnStates.CopyTo, suppresses the rebuild so that copied states
            // are enumerated as they were read.
            if (UpdateFlag == false && States.Count < _columnView.Columns.Count)
                ReCreateColumnsState();
        }

        private TState GetNewState(IColumn<T> col)
        {
            var column = new TState();
            column.Title = col.Title;
            column.SetVisibility(col.VisibleByDefault);
            return column;
        }


        public TState this[int n] => States[n];

        public bool IsReadOnly => false;

        public bool Remove(TState item)
        {
            return false;
        }

        public IEnumerator<TState> GetEnumerator()
        {
            CheckCurrentViewBeforeRead();
            return States.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            CheckCurrentViewBeforeRead();
            return States.GetEnumerator();
        }

        public bool IsSynchronized => false;
        public object SyncRoot => null;

        public override void ReadNextState(XmlElement state)
        {
            InternalReadState(state, ".//");
        }

        public override void ReadState(XmlElement state)
        {
            // Reads from the parent of the given element because ColumnStates.CopyTo passes the
            // first child of its root, and the sibling arrays sit under that root. ReadNextState
            // instead searches the descendants of the given element and does not run migrateState.
            InternalReadState(state.ParentNode as XmlElement);
            if(States != null)
            foreach (var cs in States)
            {  
                _migrateState(cs);
            }
            if (Templates != null)
                foreach (var cs in Templates)
                {
                    if (cs.States != null)
                        foreach (var ts in cs.States)
                        {

                            _migrateState(ts);
                        }

                }

        }

        private void InternalReadState(XmlElement state, string prefix = "")
        {
            // Element names follow XmlSerializer's default root names, such as ArrayOfColumnState
            // and ArrayOfColumnStatesTemplateOfColumnState, so they must match what WriteState
            // emits. A missing node leaves the current value untouched.
            var sArrayNode = state.SelectSingleNode(prefix + "ArrayOf" + typeof(TState).Name);
            if (sArrayNode != null)
                States = Serializer.Get(States.GetType()).Deserialize(new XmlNodeReader(sArrayNode)) as List<TState>;

            var tArrayNode = state.SelectSingleNode(prefix + "ArrayOfColumnStatesTemplateOf" + typeof(TState).Name);
            if (tArrayNode != null)
                Templates = Serializer.Get(Templates.GetType()).Deserialize(new XmlNodeReader(tArrayNode)) as
                    List<ColumnStatesTemplate<TState>>;

            var defNameNode = state.SelectSingleNode(prefix + "DefaultTemplateName");
            if (defNameNode != null)
                DefaultTemplateName = defNameNode.InnerText;
        }

        public override void WriteState(XmlWriter writer)
        {
            // Writes three sibling elements, so the caller must keep an element open around them,
            // as CopyTo does.
            Serializer.Get(States.GetType())
                .Serialize(writer, States, Serializer.Namespaces);
            Serializer.Get(Templates.GetType())
                .Serialize(writer, Templates, Serializer.Namespaces);
            writer.WriteElementString("DefaultTemplateName", DefaultTemplateName);
        }

        public void MoveColumnState(int oldIndex, int newIndex)
        {
            // newIndex counts positions after the removal: moving 0 to 2 in [A, B, C] gives [B, C,
            // A].
            var item = this[oldIndex];
            States.Remove(item);
            States.Insert(newIndex, item);
        }

        public override void SetDefaultTemplate()
        {
            // Does nothing without a name or a matching template. Otherwise States receives the
            // template's own state objects, so later edits through States also change that
            // template.
            if (string.IsNullOrEmpty(DefaultTemplateName))
                return;
            var template = Templates.Find(t => (t.Name == DefaultTemplateName));
            if (template != null)
            {
                States.Clear();
                States.AddRange(template.States);
            }
        }
    }
}
