using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BRIRETO.Filtering.Filters;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.ListEventActions;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.Storage;
using Xunit;

namespace BRIRETO.Tests.WinForms
{
    public class Row
    {
        public string Name;
        public int Qty;
        public Row Parent;
        public override string ToString() => Name;
    }

    public class ExtListTests
    {
        public ExtListTests()
        {
            UIGlobal.OptimizedEvents = false; // events go straight to the listeners, no UI thread needed
        }

        private static readonly IComparer<Row> ByQty = Comparer<Row>.Create((a, b) => a.Qty.CompareTo(b.Qty));

        private static string Names(IEnumerable<Row> rows) => string.Join(",", rows.Select(r => r.Name));

        [Fact]
        public void ExtList_keeps_order_sorts_by_column_and_follows_its_filter()
        {
            var a = new Row { Name = "a", Qty = 1 };
            var b = new Row { Name = "b", Qty = 2 };
            var c = new Row { Name = "c", Qty = 3 };
            var list = new ExtList<Row>(ByQty);
            var events = new List<ListActionType>();
            list.ListChanged += (s, e) => events.Add(e.ActionType);

            list.Load(new[] { c, a, b });
            Assert.Equal("a,b,c", Names(list));

            var qty = new ExtView<Row>.Column<int>("Qty", r => r.Qty);
            list.Sort(new Tools.InverseComparer<Row>(qty, true));
            Assert.Equal("c,b,a", Names(list));
            list.Sort(ByQty);

            list.Filter = new PredicateFilter<Row>(r => r.Qty >= 2);
            Assert.Equal("b,c", Names(list));

            events.Clear();
            a.Qty = 5; // now passes the filter: a change report adds it at its sorted place
            list.Changed(a);
            Assert.Equal("b,c,a", Names(list));
            Assert.Equal(new List<ListActionType> { ListActionType.Add }, events);

            c.Qty = 0; // now fails the filter: it leaves the list
            list.Changed(c);
            Assert.Equal("b,a", Names(list));
            Assert.Equal(ListActionType.Remove, events.Last());
        }

        [Fact]
        public void Sorted_list_added_to_a_list_lands_after_its_items_in_order()
        {
            var sorted = new SortedExtList<int> { 3, 1, 2 };
            var all = new List<int> { 9 };
            all.AddRange(sorted); // ICollection<T>.CopyTo at index 1
            Assert.Equal(new[] { 9, 1, 2, 3 }, all);
        }

        [Fact]
        public void ExtTreeList_groups_children_under_their_parent_and_collapses_them()
        {
            var p1 = new Row { Name = "p1", Qty = 1 };
            var p2 = new Row { Name = "p2", Qty = 2 };
            var rows = new[]
            {
                p2, p1,
                new Row { Name = "p2x", Qty = 0, Parent = p2 },
                new Row { Name = "p1y", Qty = 9, Parent = p1 },
                new Row { Name = "p1x", Qty = 5, Parent = p1 }
            };
            var tree = new ExtTreeList<Row>(ByQty, r => r.Parent, false);
            tree.Load(rows);
            tree.Sort(new ExtView<Row>.Column<int>("Qty", r => r.Qty), false, new ExtView<Row>.Column<string>("Name", r => r.Name));
            Assert.Equal("p1,p1x,p1y,p2,p2x", Names(tree));
            Assert.True(tree.HasChildren(p1));

            tree.ToggleItem(p1, true);
            Assert.Equal("p1,p2,p2x", Names(tree));
            Assert.True(tree.IsCollapsed(p1));

            tree.ShowAsSimpleList = true;
            Assert.Equal("p2x,p1,p2,p1x,p1y", Names(tree));
        }

        [Fact]
        public void ExtTreeList_keeps_a_row_under_its_shown_ancestor_when_a_parent_between_is_filtered_out()
        {
            var g = new Row { Name = "g", Qty = 5 };
            var pa = new Row { Name = "pa", Qty = 9, Parent = g };
            var pb = new Row { Name = "pb", Qty = 1, Parent = pa };
            var c = new Row { Name = "c", Qty = 7, Parent = pb };
            var r = new Row { Name = "r", Qty = 6 };
            var tree = new ExtTreeList<Row>(new PredicateFilter<Row>(x => !x.Name.StartsWith("p")), ByQty, x => x.Parent, false);
            tree.Load(new[] { c, r, pb, pa, g });
            tree.Sort(new ExtView<Row>.Column<int>("Qty", x => x.Qty), false, new ExtView<Row>.Column<string>("Name", x => x.Name));
            Assert.Equal("g,pa,c,r", Names(tree)); // pb is hidden; c stays under g and pa
        }

        [Fact]
        public void List_built_with_a_filter_follows_the_filter_when_its_selection_changes()
        {
            var a = new Row { Name = "a", Qty = 1 };
            var b = new Row { Name = "b", Qty = 2 };
            var selected = new TrackedProperty<Row>(a);
            var list = new ExtList<Row>(new TrackedFilter<Row>(selected), ByQty);
            list.Load(new[] { a, b });
            Assert.Equal("a", Names(list));

            selected.Value = b;
            Assert.Equal("b", Names(list));
        }
    }

    [XmlSerializable]
    public class StoredSettings
    {
        [XmlSerializable] public string Title = string.Empty;
        [XmlSerializable] public int Count;
        [XmlSerializable] public List<string> Items = new List<string>();
    }

    public class StorageTests
    {
        [Fact]
        public void A_setting_written_to_the_settings_file_reads_back()
        {
            var storage = new XmlStorage();
            storage.Set("main", new StoredSettings { Title = "Desk 1", Count = 3, Items = { "ES", "NQ" } });
            storage.Set("other", new StoredSettings { Title = "Desk 2" });
            var file = new StringWriter();
            storage.Save(file);

            var loaded = new XmlStorage();
            loaded.Load(() => new MemoryStream(Encoding.UTF8.GetBytes(file.ToString())));
            var main = loaded.Get<StoredSettings>("main");
            Assert.Equal("Desk 1", main.Title);
            Assert.Equal(3, main.Count);
            Assert.Equal(new[] { "ES", "NQ" }, main.Items);
            Assert.Equal("Desk 2", loaded.Get<StoredSettings>("other").Title);
            Assert.Equal(string.Empty, loaded.Get<StoredSettings>("missing").Title);
        }

        [Fact]
        public void A_setting_set_again_with_a_later_expiration_is_kept_on_save()
        {
            var storage = new XmlStorage();
            storage.Set("news", new StoredSettings { Title = "Desk 1" }, DateTime.Now.AddDays(-1));
            storage.Set("news", new StoredSettings { Title = "Desk 2" }, DateTime.Now.AddDays(1));
            var file = new StringWriter();
            storage.Save(file);

            var loaded = new XmlStorage();
            loaded.Load(() => new MemoryStream(Encoding.UTF8.GetBytes(file.ToString())));
            Assert.Equal("Desk 2", loaded.Get<StoredSettings>("news").Title);
        }
    }
}
