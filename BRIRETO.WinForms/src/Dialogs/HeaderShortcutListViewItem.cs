/*
 * Makes a bold category row for a shortcuts list view that holds the shortcut items of its group.
 * Setting IsExpanded switches the row's image between the collapsed and expanded icons.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.WinForms.Dialogs
{
    /// <summary>
    /// Categories list view items are used to collapse and expand shortcuts groups
    /// </summary>
    internal class HeaderShortcutListViewItem : ListViewItem
    {
        /// <summary>
        /// These are image list indexes, and the constructor starts every header collapsed.
        /// </summary>
        private const int CollapsedImageIndex = 0;
        private const int ExpandedImageIndex = 1;

        private bool m_isExpanded;

        public HeaderShortcutListViewItem(string category)
        {
            Text = category;
            Font = Tools.CreateNewFont(Font, System.Drawing.FontStyle.Bold);
            ShortcutItems = new List<ShortcutListViewItem>();
            ImageIndex = CollapsedImageIndex;
        }

        public bool IsExpanded
        {
            get { return m_isExpanded; }

            set
            {
                m_isExpanded = value;
                // Keeps the icon in step with the flag, so callers should set the property rather
                // than the field.
                ImageIndex = m_isExpanded ? ExpandedImageIndex : CollapsedImageIndex;
            }
        }

        public List<ShortcutListViewItem> ShortcutItems { get; set; }
    }
}
