/*
 * Keeps snapshots of closed panels so they can be reopened. Each SavedPanel records the panel
 * type, header text, stored tag and its container's XML configuration. Extract rebuilds a new
 * container from that XML and removes the snapshot from its category's RecentlyClosedViews. The
 * list runs from oldest to newest; the menu lists it newest first, and ExtractLatest takes the
 * newest.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.WinForms.Docking
{
    /////////////////////////////////////////////////////////////////////////////////////////////
    public class SavedPanelCollection
    {
        private readonly List<SavedPanel> _views = new List<SavedPanel>();

        /////////////////////////////////////////////////////////////////////////////////////////
        internal class SavedPanel
        {
            /// <summary>
            /// The category whose RecentlyClosedViews list Extract removes this snapshot from.
            /// </summary>
            internal ViewRegistry.Category Category;
            private readonly XmlElement _storage;

            //-----------------------------------------------------------------------------------------
            internal SavedPanel(BasePanel bp, ViewRegistry.Category category)
            {
                Type = bp.GetType();
                Name = bp.HeaderText;
                // The panel must still have a DockContainer when it is saved, since its
                // configuration is read here.
                _storage = bp.DockContainer.GetConfig();
                Tag = bp.StoredTag;
                Category = category;
            }

            //-----------------------------------------------------------------------------------------
            public string Name { get; }

            public string Tag { get; }

            public Type Type { get; }

            //-----------------------------------------------------------------------------------------
            internal void OnClick(object sender, EventArgs args)
            {
                // Reopens the snapshot and activates it, passing the panel attribute's
                // ActivateInForm flag.
                BasePanel bp = Extract();
                ViewManager.Manager.Activate(bp, bp.Attribute.ActivateInForm);
            }

            //-----------------------------------------------------------------------------------------
            internal BasePanel Extract()
            {
                // Each extraction builds a fresh container from the stored XML; once removed, the
                // snapshot can no longer be reached through the list.
                DockContainer dc = new DockContainer();
                dc.ReadState(_storage, Type);
                Category.RecentlyClosedViews.Remove(this);
                return dc.BasePanel;
            }
        }

        //-----------------------------------------------------------------------------------------
        internal SavedPanelCollection()
        {
        }

        //-----------------------------------------------------------------------------------------
        public int Count
        {
            get
            {
                return _views.Count;
            }
        }

        //-----------------------------------------------------------------------------------------
        internal void Add(BasePanel basePanel, ViewRegistry.Category category)
        {
            _views.Add(new SavedPanel(basePanel, category));
        }

        //-----------------------------------------------------------------------------------------
        internal void Remove(SavedPanel savedPanel)
        {
            _views.Remove(savedPanel);
        }

        //-----------------------------------------------------------------------------------------
        public IEnumerable<ToolStripMenuItem> GenerateMenuOfRecentItems()
        {
            // Walks backwards so the most recently closed panel comes first; items are created
            // lazily as the caller enumerates.
            for (int i = _views.Count - 1; i >= 0; i--)
            {
                SavedPanel sp = _views[i];
                yield return new ToolStripMenuItem(sp.Name, null, sp.OnClick);
            }
        }

        //-----------------------------------------------------------------------------------------
        internal BasePanel ExtractLatest()
        {
            // Returns the newest snapshot, or null when nothing was saved.
            if (_views.Count > 0)
                return _views[_views.Count - 1].Extract();
            return null;
        }

        //-----------------------------------------------------------------------------------------
        internal BasePanel ExtractByTag<T>(string tag) where T : BasePanel
        {
            // Matches the first, i.e. oldest, snapshot whose tag equals the given string and whose
            // type is exactly T, not a subclass; a null stored tag never matches, and null is
            // returned when nothing matches.
            var panel = _views.Find(s => s.Tag != null && s.Tag == tag && s.Type == typeof(T));
            return panel?.Extract();
        }

        //-----------------------------------------------------------------------------------------
        internal void Clear()
        {
            _views.Clear();
        }
    }
}
