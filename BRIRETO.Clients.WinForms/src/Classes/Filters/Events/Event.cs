/*
 * Abstract alert event that EventManager stores and dispatches. Subclasses supply the source text,
 * counter, view type and Clear. The base fixes the type, a title computed once from it, the
 * last-raised time and a default command list holding one ActivateViewCommand. Identity rests on
 * runtime type plus EventType, and the hash puts the type in the top byte so subclasses can add
 * their own bits below. A static helper finds or creates a filtered list panel for a filter
 * description.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Clients.WinForms.Classes.Alerts;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.Filtering;
using BRIRETO.Filtering.FilterDescriptions;

namespace BRIRETO.Clients.WinForms.Classes.Filters.Events {
    public abstract class Event : IComparable {
        private readonly List<EventCommand> _commands = new List<EventCommand>();

        protected Event(EventType type, Func<EventType, string> getTitle) {
            EventType = type;
            Title = getTitle(type);

            // The command only keeps this reference, so creating it before subclass constructors
            // have run is enough.
            _commands.Add(new ActivateViewCommand(this));
        }

        public EventType EventType { get; }

        public virtual IEnumerable AllSubjects => null;

        public string Name => EventType.ToString();

        public string Title { get; }

        public virtual string AlertMessage => Resources.Localize("Alert is signaled: {0}");

        public DateTime LastTime { get; set; } = DateTime.UtcNow;

        public abstract string Source { get; }

        public abstract int Counter { get; }

        public virtual List<EventCommand> Commands => _commands;

        public abstract Type ViewType { get; }

        public abstract void Clear();

        public int CompareTo(object obj) {
            // Orders events by hash code, so two events with equal hashes compare as 0.
            return GetHashCode().CompareTo((obj as Event).GetHashCode());
        }

        public override bool Equals(object obj) {
            // obj must be non-null; subclasses call this first and then compare their own fields.
            return GetType() == obj.GetType() && ((Event)obj).EventType == EventType;
        }

        public static int HashFunc(EventType eventType) {
            // EventType value 3 gives 3 << 24 = 0x03000000, leaving the low 24 bits for subclasses
            // to add to.
            return ((int)eventType) << 24;
        }

        public override int GetHashCode() {
            return HashFunc(EventType);
        }

        public static string EventText(EventType eventType) {
            return Singleton<CamelFormatter<EventType>>.Instance.Format(eventType);
        }

        public virtual BasePanel ActivateView() {
            return null;
        }

        public virtual BasePanel ActivateView(IEnumerable subjects) {
            return ActivateView();
        }

        /// <summary>
        /// Looks among open TPanel panels for one whose filter description equals the given one and
        /// activates it. Otherwise it creates a TPanel through its public parameterless
        /// constructor, assigns the description and adds it as a new view.
        /// </summary>
        public static TPanel ActivateView<T, TPanel>(FilterDescription<T> filterDescription) where TPanel : BasePanel, IFilteredListPanel<T> {
            var panel = ViewManager.Manager.GetPanels<TPanel>().OfType<IFilteredListPanel<T>>().OptionFind(
                basePanel => basePanel.FilterDescription.Equals(filterDescription)).Cast<IFilteredListPanel<T>, TPanel>();
            panel = panel.Do(basePanel => ViewManager.Manager.Activate(basePanel));

            return panel.Match(
                panel2 => panel2,
                () => {
                    var newPanel = Activator.CreateInstance<TPanel>();
                    newPanel.FilterDescription = filterDescription;
                    ViewManager.Manager.AddNewView(newPanel);

                    return newPanel;
                });
        }
    }
}
