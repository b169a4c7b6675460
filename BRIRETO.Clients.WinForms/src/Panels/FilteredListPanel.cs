/*
 * Hosts a list of T objects narrowed by a filter built from a FilterDescription. The description
 * can be picked from the shared per-type description list, cleared, edited in the filter dialog,
 * or opened as a new panel. Setting FilterDescription is the single route for all of these: it
 * builds the filter, pushes it into the list, syncs the menu check state and refreshes the title.
 * The persisted _FilterDescription is matched against the shared list in OnLoad, and OnShow and
 * OnHide attach and detach the event handlers as a pair. Changes to the item count feed a
 * coalesced title refresh that shows the filter name and the count.
 */
using BRIRETO.Filtering.FilterDescriptions;
using System;
using System.Collections;
using System.Xml.Serialization;

using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Filtering;
using BRIRETO.WinForms.Controls;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.ListEventActions;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtListView;

using BRIRETO.Filtering.Conditions;
using BRIRETO.Filtering.Filters;

using BRIRETO.Clients.WinForms.Classes.Filters;
using BRIRETO.Clients.WinForms.Classes.Filters.Events;

using Action = BRIRETO.WinForms.ActionList.Action;

namespace BRIRETO.Clients.WinForms.Panels
{
    /// <summary>
    /// Класс панели со списком, и возможности его фильтрации
    /// </summary>
    /// <typeparam name="T">Тип объектов в списке</typeparam>
    /// <typeparam name="TList">Тип внутреннего списка</typeparam>
    /// <typeparam name="TListView">Тип ExtListView предоставляющего доступ к TList</typeparam>
    public class FilteredListPanel<T, TList, TListView> : QuickViewPanel<TListView>, IFilteredListPanel<T>
        where T : class
        where TList : ExtList<T>, new()
        where TListView : ExtListView<T, TList>, IColumnSetupSupport, IListViewExport, new()
    {
        /// <summary>
        /// Last item count shown in the title; -1 means unknown, so the next non-reset list change
        /// always refreshes the title.
        /// </summary>
        private int _lastCount = -1;

        #region Конструкторы
        public FilteredListPanel()
        {
            // Registers the list view's column view for T before the designer components are
            // built.
            PreventRegisterColumnProvider();
            InitializeComponent();
        }

        public FilteredListPanel(FilterDescription<T> filterDescription)
            : this()
        {
            // A null description, or one with no conditions, is ignored and the panel keeps its
            // default empty description; otherwise the no-filter action runs first and then the
            // given description is applied.
            if (filterDescription != null && filterDescription.Conditions.Count > 0)
            {
                actNoFilter.Execute();
                FilterDescription = filterDescription;
            }
        }
        #endregion

        #region Регистрация поставщика колонок
        private void PreventRegisterColumnProvider()
        {
            ColumnProviders.Register<T>(ListView.ColumnView);
        }
        #endregion

        #region Загрузка и закрытие формы (load/show, close/hide)
        /// <summary>
        /// Загрузка формы.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // _FilterDescription may hold a deserialized copy. Outside the designer it is swapped
            // for the shared list's instance with the same name, so later edits made through the
            // shared list reach this panel.
            if (_FilterDescription != null && !DesignMode)
            {
                FilterDescription<T> fd = FilterDescriptionList[_FilterDescription.Name];

                // When names repeat, the first matching entry in Filters wins over the indexer's
                // result.
                foreach (var item in FilterDescriptionList.Filters)
                    if (item.Name == _FilterDescription.Name)
                    {
                        fd = item;
                        break;
                    }

                if (fd != null)
                    FilterDescription = fd;
                
                // Rebuilds the filter from whichever description is now current, including when no
                // saved match was found.
                Filter = _FilterDescription.CreateFilter();

                actFilters.Enabled = actFilterManager.Enabled = actNoFilter.Enabled = true;
            }
            else
                actFilters.Enabled = actFilterManager.Enabled = false;
            UpdateTitle();
        }

        /// <summary>
        /// Показ формы.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();

            // Subscribed on every show and removed in OnHide, so repeated show/hide cycles keep
            // exactly one subscription each.
            FilterDescriptionList.Changed += FilterDescriptionList_Changed;
            ListView.List.ListChanged += List_ListChanged;
            FillFilters();
        }

        /// <summary>
        /// Скрытие формы.
        /// </summary>
        protected override void OnHide()
        {
            // Going through the setter detaches, resets and disposes any event filter before the
            // list handlers are removed.
            EventOnFilter = null;
            ListView.List.ListChanged -= List_ListChanged;
            FilterDescriptionList.Changed -= FilterDescriptionList_Changed;

            base.OnHide();
        }
        #endregion

        #region Фильтры (получение из FilterDescriptionManager, реакция на изменения в FilterDescriptionManager)
        private void FilterDescriptionList_Changed(object sender, EventArgs e)
        {
            FillFilters();
        }
        #endregion

        #region Определяет события на которые будет реагировать фильтр (EventOnSignal)
        protected BRIRETO.Clients.WinForms.Classes.Filters.EventOnFilter<T> EventOnFilter
        {
            get { return _eventOnFilter; }
            // Replacing the value fully retires the old instance: it unsubscribes, sets its
            // counter to zero and disposes it. The new instance then gets the selection handler
            // and this panel's extra commands.
            set
            {
                if (_eventOnFilter != null)
                {
                    _eventOnFilter.SelectLastTriggered -= EventOnFilter_SelectLastTriggered;
                    _eventOnFilter.UpdateCounter(0, null);
                    _eventOnFilter.Dispose();
                    _eventOnFilter = null;
                }
                _eventOnFilter = value;
                if (_eventOnFilter != null)
                {
                    _eventOnFilter.SelectLastTriggered += EventOnFilter_SelectLastTriggered;
                    _eventOnFilter.Commands.AddRange(EventOnFilterCommands);
                }
            }
        }

        /// <summary>
        /// При срабатывании таким фильтром, как EventOnFilter, необходимо установить выделение в созданный объект
        /// </summary>
        /// <param name="item"></param>
        private void EventOnFilter_SelectLastTriggered(T item)
        {
            ListView.SelectedObject = item;
        }

        /// <summary>
        /// Commands added to every EventOnFilter attached to this panel; the base supplies none.
        /// </summary>
        protected virtual EventCommand[] EventOnFilterCommands
        {
            get { return new EventCommand[] { }; }
        }
        #endregion

        #region Представление (обновление списка фильтров в меню, подписи вкладки, обработка изменений объекта списка, управление объектом фильтрации в связанном списке)
        /// <summary>
        /// Обновление списка фильтров в меню
        /// </summary>
        protected virtual void FillFilters()
        {
            //Description: строим новый список
            ArrayList cases = new ArrayList(FilterDescriptionList.Filters.ConvertAll(fd => (object)fd));
            // Each insert goes in at the front, so the final order is actFilterManager, an empty
            // string entry, actNoFilter, then the saved descriptions. Each call replaces the whole
            // case list.
            cases.Insert(0, actNoFilter);
            cases.Insert(0, string.Empty);
            cases.Insert(0, actFilterManager);
            actFilters.Cases = cases;
        }

        /// <summary>
        /// Хак по обновлению заголовка панели.
        /// </summary>
        private bool _deferredUpdateTitle;

        private void List_ListChanged(BaseExtList<T> sender, ListEventArgs<T> args)
        {
            // Only count changes matter. For example, ten quick additions to a created panel queue
            // one UpdateTitle; the other nine see the flag and skip, and the title reads the count
            // at the moment the call runs.
            if (_lastCount != ListView.List.Count)
            {
                _lastCount = ListView.List.Count;
                if (this.Created)
                {
                    if (!_deferredUpdateTitle)
                    {
                        _deferredUpdateTitle = true;
                        Singleton<InvokeControl>.Instance.BeginInvoke<SimpleDelegate>(new SimpleDelegate(UpdateTitle));
                    }
                }
                else
                    UpdateTitle();
            }
        }

        protected void UpdateTitle()
        {
            this.Text = TabHeader ?? "";
            // Clearing the flag lets the next count change queue a new refresh.
            _deferredUpdateTitle = false;
        }

        /// <summary>
        /// Фильтр объекта списка
        /// </summary>
        public virtual Filter<T> Filter
        {
            get { return ListView.List.Filter; }
            set
            {
                // Resets the cached count so the next change after refiltering always updates the
                // title.
                _lastCount = -1;
                ListView.List.Filter = value;
            }
        }

        /// <summary>
        /// Описание используемого фильтра
        /// </summary>
        [XmlSerializable]
        public virtual FilterDescription<T> FilterDescription
        {
            get { return _FilterDescription; }
            set
            {
                // Null is ignored, leaving the current description and filter in place.
                if (value != null)
                {
                    _FilterDescription = value;

                    Filter = _FilterDescription.CreateFilter();

                    // The menu shows the description as selected only when the built filter is not
                    // the shared NoFilter instance and the description has a name or conditions. A
                    // fresh empty description, as actNoFilter_Click assigns, takes the else branch
                    // and checks no-filter.
                    if (Singleton<NoFilter<T>>.Instance != Filter && (!String.IsNullOrEmpty(_FilterDescription.Name) || _FilterDescription.Conditions.Count > 0))
                    {
                        actNoFilter.Checked = false;
                        actFilters.SelectedCase = _FilterDescription;
                    }
                    else
                    {
                        actNoFilter.Checked = true;
                        actFilters.SelectedCase = null;
                    }
                    UpdateTitle();
                }
            }
        }

        /// <summary>
        /// Public and marked XmlSerializable so the chosen description is persisted with the panel;
        /// OnLoad resolves it.
        /// </summary>
        [XmlSerializable]
        public FilterDescription<T> _FilterDescription = new FilterDescription<T>();

        public override string ShortTitle
        {
            get
            {
                // A named description shows its name, and an unnamed one without conditions shows
                // All. An unnamed one with conditions falls through to the filter's own text.
                if (FilterDescription != null)
                {
                    if (!String.IsNullOrEmpty(FilterDescription.Name))
                        return FilterDescription.Name;
                    else if (FilterDescription.Conditions.Count == 0)
                        return Resources.Localize(@"All");
                }

                if (Filter != null && !(Filter is NoFilter<T>))
                    return Filter.ToString();

                return Resources.Localize(@"All");
            }
        }

        public override string TabHeader
        {
            // For example, a filter named Open over 12 items gives Open:12. The getter never
            // returns the value stored through the setter.
            get { return String.Format("{0}:{1}", ShortTitle, ListView.List.Count); }
            set { base.TabHeader = value; }
        }
        #endregion

        #region Обработчики событий в View (actFilter, actFilterManager, actNewView, ExtList.ListChanged)
        private void actFilters_CaseClick(Action sender, object Case)
        {
            var desc = Case as FilterDescription<T>;
            // Cases that are not descriptions, such as the actions and the empty string, do
            // nothing here.
            if (desc != null)
                FilterDescription = desc;
        }

        private void actFilterManager_Click(object sender, EventArgs e)
        {
            FilterDescription<T> newFilterDescription = FilterDialog.Execute(FilterDescriptionList, FilterDescription, ListView.SelectedObject, false, this.Category);

            // A null dialog result leaves the current filter unchanged.
            if (newFilterDescription != null)
                FilterDescription = newFilterDescription;
        }

        private void actNoFilter_Click(object sender, EventArgs e)
        {
            FilterDescription = new FilterDescription<T>();
        }

        /// <summary>
        /// Opens the filter dialog seeded from Original, or with a blank description titled New
        /// View when Original is null. Unless the dialog returns null, it creates a PanelT through
        /// its parameterless constructor, applies the description, copies Original's column states
        /// and adds the panel to the view manager. Unlike actNewView_Click, it does not add the
        /// description to the shared list.
        /// </summary>
        public static BasePanel NewFilterView<PanelT>(BasePanel Original)
        {
            string name = Resources.Localize(@"New View");
            FilterDescription<T> filterDescription = new FilterDescription<T>();

            if (Original != null)
            {
                filterDescription = (Original as FilteredListPanel<T, TList, TListView>).FilterDescription;
                name = Original.Category;
            }

            filterDescription = FilterDialog.Execute(FilterDescriptions.Get<T>(), filterDescription as FilterDescription<T>, default(T), false, name) as FilterDescription<T>;

            if (filterDescription != null)
            {
                FilteredListPanel<T, TList, TListView> panel = Activator.CreateInstance(typeof(PanelT)) as FilteredListPanel<T, TList, TListView>;
                panel.FilterDescription = filterDescription as FilterDescription<T>;
                (Original as FilteredListPanel<T, TList, TListView>)?.ColumnStates.CopyTo(panel.ColumnStates);
                panel.ListView.ResetView();
                ViewManager.Manager.AddNewView(panel);

                return panel;
            }
            return null;
        }

        /// <summary>
        /// Like NewFilterView, but the new panel is of this panel's own type and the chosen
        /// description is also added to the shared description list.
        /// </summary>
        private void actNewView_Click(object sender, EventArgs e)
        {
            FilterDescription<T> filterDescription = FilterDialog.Execute(FilterDescriptionList, FilterDescription, ListView.SelectedObject, false, this.Category);
            if (filterDescription != null)
            {
                FilteredListPanel<T, TList, TListView> panel = Activator.CreateInstance(this.GetType()) as FilteredListPanel<T, TList, TListView>;
                panel.FilterDescription = filterDescription;
                this.ColumnStates.CopyTo(panel.ColumnStates);
                panel.ListView.ResetView();
                ViewManager.Manager.AddNewView(panel);

                FilterDescriptionList.Add(filterDescription);
            }
        }
        #endregion

        #region Другое (Dispose)
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                
                // Puts a fresh NoFilter on the list as the panel is disposed, so the list no
                // longer holds this panel's filter.
                ListView.List.Filter = new NoFilter<T>();
            }

            base.Dispose(disposing);
        }
        #endregion

        private System.ComponentModel.IContainer components;
        public ActionGroup groupFilters;
        public ActionGroup groupViews;
        /// <summary>
        /// The shared per-type store; FillFilters, the dialogs and OnLoad all read the same list.
        /// </summary>
        protected FilterDescriptionList<T> FilterDescriptionList
        {
            get { return FilterDescriptions.Get<T>(); }
        }
        public Action actFilters;
        public Action actFilterManager;
        public Action actNoFilter;
        public Action actNewView;
        private BRIRETO.Clients.WinForms.Classes.Filters.EventOnFilter<T> _eventOnFilter;

        /// <summary>
        /// Builds two action groups, the filter group (case menu, no-filter, manager) and the view
        /// group (new view), and wires each click handler. Resources come through a resource
        /// manager that handles generic types.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new ComResManagerForGenerics(typeof(FilteredListPanel<T, TList, TListView>), @"FilteredListPanel");
            this.groupFilters = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actFilters = new BRIRETO.WinForms.ActionList.Action();
            this.actNoFilter = new BRIRETO.WinForms.ActionList.Action();
            this.actFilterManager = new BRIRETO.WinForms.ActionList.Action();
            this.groupViews = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actNewView = new BRIRETO.WinForms.ActionList.Action();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.groupFilters);
            this.actionList.ActionGroups.Add(this.groupViews);
            // 
            // groupFilters
            // 
            this.groupFilters.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actFilters,
            this.actNoFilter,
            this.actFilterManager});
            this.groupFilters.Name = "groupFilters";
            resources.ApplyResources(this.groupFilters, "groupFilters");
            // 
            // actFilters
            // 
            this.actFilters.HasCases = true;
            this.actFilters.IntroductionDate = new System.DateTime(2007, 12, 20, 0, 0, 0, 0);
            this.actFilters.Name = "actFilters";
            resources.ApplyResources(this.actFilters, "actFilters");
            this.actFilters.CaseClick += new BRIRETO.WinForms.ActionList.CaseEventHandler(this.actFilters_CaseClick);
            // 
            // actNoFilter
            // 
            this.actNoFilter.AutoUsing = false;
            this.actNoFilter.IntroductionDate = new System.DateTime(2007, 12, 20, 0, 0, 0, 0);
            this.actNoFilter.Name = "actNoFilter";
            resources.ApplyResources(this.actNoFilter, "actNoFilter");
            this.actNoFilter.Click += new System.EventHandler(this.actNoFilter_Click);
            // 
            // actFilterManager
            // 
            this.actFilterManager.AutoUsing = false;
            this.actFilterManager.IntroductionDate = new System.DateTime(2007, 12, 20, 0, 0, 0, 0);
            this.actFilterManager.Name = "actFilterManager";
            resources.ApplyResources(this.actFilterManager, "actFilterManager");
            this.actFilterManager.Click += new System.EventHandler(this.actFilterManager_Click);
            // 
            // groupViews
            // 
            this.groupViews.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actNewView});
            this.groupViews.Name = "groupViews";
            resources.ApplyResources(this.groupViews, "groupViews");
            // 
            // actNewView
            // 
            this.actNewView.IntroductionDate = new System.DateTime(2007, 12, 20, 0, 0, 0, 0);
            this.actNewView.Name = "actNewView";
            resources.ApplyResources(this.actNewView, "actNewView");
            this.actNewView.Click += new System.EventHandler(this.actNewView_Click);
            // 
            // this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "FilteredListPanel";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Parameterless delegate used to post UpdateTitle through InvokeControl.
        /// </summary>
        private delegate void SimpleDelegate();
    }
}
