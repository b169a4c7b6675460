/*
 * Registers panel types as categories and tracks the open and recently closed views of each.
 * GetCategory(Type) looks a type up under its short name, full name or version-qualified full
 * name; otherwise it creates a Category and stores it under the first of those keys still free.
 * The string overload and enumeration read the same sorted list. A Category holds its open panels
 * in opening order, builds new ones by reusing a recently closed snapshot or by asking its
 * BusinessPanel attribute, and tears down their containers on Clear. GetNewVersionCategory maps a
 * node from an older saved layout to the category declared to replace it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using BRIRETO.WinForms.Classes;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;

namespace BRIRETO.WinForms.Docking
{
    /////////////////////////////////////////////////////////////////////////////////////////////
    internal class ViewRegistry : IEnumerable<ViewRegistry.Category>
    {
        /// <summary>
        /// Maps a registration key to its category; each category is added under one key only, so
        /// enumeration yields each registered category once, in key order.
        /// </summary>
        private readonly SortedList<string, Category> _categories = new();

        //-----------------------------------------------------------------------------------------
        public Category GetCategory(Type type)
        {
            // Null and BasePanel itself never get a category.
            if ((type == null) || (type == typeof(BasePanel)))
                return null;

            // registered name
            string[] names = new[]
                           {
                              type.Name,
                              type.FullName,
                              $"{type.FullName}_{type.Assembly.GetName().Version}"
                           };
            // An existing entry counts only if it was made for this exact type; a key taken by
            // another type of the same name is passed over.
            foreach (string name in names)
            {
                if (_categories.TryGetValue(name, out var category))
                    if (category.PanelType == type)
                        return category;
            }

            // Throws from the Category constructor when the type lacks a BusinessPanel attribute.
            var newCategory  = new Category(type);

            // Stores the new category under the first free key, so a second type named Orders in
            // another namespace lands under its full name. If all three keys are taken, the
            // category is returned without being stored, and a later call builds another one.
            foreach (string name in names)
            {
                if (!_categories.ContainsKey(name))
                {
                    _categories.Add(name, newCategory);
                    break;
                }
            }
            return newCategory;
        }

        //-----------------------------------------------------------------------------------------
        public Category GetCategory(string typename)
        {
            // Exact key lookup; the key can be any of the three forms GetCategory(Type) stores
            // under.
            if (!_categories.ContainsKey(typename))
                return null;

            return _categories[typename];
        }

        //-----------------------------------------------------------------------------------------
        public void Clear()
        {
            // Passes false, so containers are detached and disposed rather than closed; the
            // categories themselves stay registered.
            foreach (var category in _categories.Values)
                category.Clear(false);
        }

        /// <summary>
        ///     Gets the new version category.
        /// </summary>
        internal Category GetNewVersionCategory(XmlElement oldNode)
        {
            // ReplacedOldCategory holds either an old element name or name@HeaderText;
            // "OldView@Orders" matches only an element named OldView whose HeaderText child,
            // trimmed, is Orders. Only the text before the first '@' and between the first and
            // second '@' is used. The first category in enumeration order that matches wins, and
            // null means none did.
            var name = oldNode.Name;
            foreach (Category category in this)
            {
                string xmlHeaderText = null;
                string registryHeaderText = category.ReplacedOldCategory;
                if (!string.IsNullOrEmpty(category.ReplacedOldCategory) &&
                    category.ReplacedOldCategory.Contains("@"))
                {
                    registryHeaderText = category.ReplacedOldCategory.Split('@')[0];
                    xmlHeaderText = category.ReplacedOldCategory.Split('@')[1];
                }
                if (registryHeaderText == name)
                {
                    if (xmlHeaderText == null ||
                        oldNode.SelectSingleNode("HeaderText").InnerText.Trim() == xmlHeaderText)
                        return category;
                }
            }
            return null;
        }

        //-----------------------------------------------------------------------------------------
        private Type GetRegisteredType(Type type)
        {
            // Returns the type of the first registered category whose attribute names the same
            // category, or the given type when it has no attribute or no category matches.
            BusinessPanelAttribute bpa = GetBusinessPanelAttribute(type);
            if (bpa != null)
            {
                foreach (Category cat in _categories.Values)
                    if (cat.Attribute.Category == bpa.Category)
                        return cat.PanelType;
            }
            return type;
        }

        //-----------------------------------------------------------------------------------------
        private static BusinessPanelAttribute GetBusinessPanelAttribute(Type panelType)
        {
            // Inherited attributes are included; when several are found, the first one returned by
            // reflection is used.
            object[] ca = panelType.GetCustomAttributes(typeof(BusinessPanelAttribute), true);
            if (ca.Length > 0)
                return ca[0] as BusinessPanelAttribute;
            return null;
        }

        //-----------------------------------------------------------------------------------------
        public IEnumerator<Category> GetEnumerator()
        {
            return _categories.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /////////////////////////////////////////////////////////////////////////////////////////
        public class Category : IEnumerable<BasePanel>, IComparable<Category>
        {
            private readonly Type _panelType;
            internal DateTime IntroductionDate = DateTime.MinValue;
            private string _alternateMenuName;

            private readonly List<BasePanel> _views = new List<BasePanel>();
            /// <summary>
            /// Holds snapshots of views closed through RemoveAndSaveInRecent; CreateNewView reuses
            /// them for single-view categories.
            /// </summary>
            public SavedPanelCollection RecentlyClosedViews = new SavedPanelCollection();
            internal string ReplacedOldCategory = string.Empty;

            //-----------------------------------------------------------------------------------------
            public Category(Type panelType)
            {
                _panelType = panelType;
                ShowInViewMenu = true;

                // Attribute is read by reflection on every access; here it enforces that the type
                // carries a BusinessPanel attribute.
                if (Attribute == null)
                    throw new Exception("Registered business panel must have BusinessPanel attribute: " + _panelType.Name);
            }

            /////////////////////////////////////////////////////////////////////////////////////////
            public BusinessPanelAttribute Attribute
            {
                get
                {
                    return GetBusinessPanelAttribute(_panelType);
                }
            }

            //-----------------------------------------------------------------------------------------
            public bool Accessible
            {
                get
                {
                    // BasePanel itself is never accessible; any PanelAccessibilityAttribute with
                    // Accessible set to false, inherited ones included, also makes the type
                    // inaccessible.
                    if (_panelType == typeof(BasePanel))
                        return false;

                    object[] attributes = _panelType.GetCustomAttributes(true);

                    foreach (Object attr in attributes)
                    {
                        PanelAccessibilityAttribute pa = attr as PanelAccessibilityAttribute;
                        if (pa != null && pa.Accessible == false)
                                return false;
                    }
                    return true;
                }
            }

            //-----------------------------------------------------------------------------------------
            public BasePanel FirstVisible
            {
                get
                {
                    // Prefers a view that is visible and on screen, then any on-screen view, then
                    // the first view; the result is null only when the category is empty.
                    BasePanel view = _views.Find(view => view.Visible && ViewManager.IsOnScreen(view)) ??
                                     _views.Find(ViewManager.IsOnScreen);

                    if (view == null)
                        view = First;
                    return view;
                }

            }

            public XmlElement Prototype { get; set; }

            public bool ShowInViewMenu { get; set; }

            public string AlternateMenuName
            {
                // Localized on read; null when no name was set, which CategoryMenuItem uses to
                // fall back to the attribute's category name.
                get => Optional(this._alternateMenuName).Map(name => Resources.Localize(name)).ValueUnsafe();
                set => this._alternateMenuName = value;
            }

            public BasePanel First => this._views.Count > 0 ? this._views[0] : null;

            public int Count => this._views.Count;

            public Type PanelType => this._panelType;

            public IEnumerator<BasePanel> GetEnumerator()
            {
                return _views.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return _views.GetEnumerator();
            }

            public int CompareTo(Category other)
            {
                // Orders by attribute Order, then category name, then type name, with the hash
                // code as a last tie-breaker; SuperCategoryMenuItem sorts with this.
                int ret = Attribute.Order.CompareTo(other.Attribute.Order);
                if (ret == 0)
                    ret = Attribute.Category.CompareTo(other.Attribute.Category);
                if (ret == 0)
                    ret = PanelType.Name.CompareTo(other.PanelType.Name);
                if (ret == 0)
                    ret = GetHashCode().CompareTo(other.GetHashCode());
                return ret;
            }

            public void UpdateShortcuts()
            {
                foreach (BasePanel bp in _views)
                    bp.UpdateShortcuts();
            }

            public void Add(BasePanel view)
            {
                // Adding a panel that is already present does nothing, so ViewAdded is raised once
                // per panel; shortcuts are updated before the panel joins the list.
                if (_views.Contains(view))
                    return;

                view.UpdateShortcuts();
                _views.Add(view);
                ViewManager.Manager.RaiseViewAdded(view);
            }

            public void Clear(bool undockContainers)
            {
                // For each view the container first lets go of it and is then either closed or
                // unparented and disposed. ViewRemoved is raised before the view is disposed. The
                // list and the saved snapshots are emptied only after every view has been handled.
                Prototype = null;
                _views.ForEach(view =>
                                  {
                                     DockContainer dc = view.DockContainer;
                                     if (dc != null)
                                     {
                                        dc.Contained = null;
                                        if (undockContainers)
                                           dc.Close(false);
                                        else
                                        {
                                           dc.Parent = null;
                                           dc.Dispose();
                                        }
                                     }
                                     ViewManager.Manager.RaiseViewRemoved(view);
                                     view.CheckShowStatus();
                                     view.Dispose();
                                  });
                _views.Clear();
                RecentlyClosedViews.Clear();
            }

            public BasePanel CreateNewView()
            {
                BasePanel view = null;

                // Single-view categories reopen the newest saved snapshot first; multiple
                // categories always ask the attribute for a fresh panel, passing the current
                // FirstVisible view, which may be null.
                if (!Attribute.Multiple)
                {
                    view = RecentlyClosedViews.ExtractLatest();
                }
                if (view == null)
                {
                    view = Attribute.CallNewViewRequest(_panelType, FirstVisible);
                }
                if (view != null)
                {
                    // The container is created before Add, so it already exists when ViewAdded is
                    // raised.
                    ViewManager.Manager.CreateContainer(view);
                    Add(view);
                }
                return view;
            }

            //-----------------------------------------------------------------------------------------
            internal void Remove(BasePanel basePanel)
            {
                // Drops the view without keeping a snapshot. RemoveAndSaveInRecent keeps one, and
                // needs the view's container to still exist because SavedPanel reads its
                // configuration.
                _views.Remove(basePanel);
            }

            //-----------------------------------------------------------------------------------------
            internal void RemoveAndSaveInRecent(BasePanel basePanel)
            {
                _views.Remove(basePanel);
                RecentlyClosedViews.Add(basePanel, this);
            }
        }
    }
}
