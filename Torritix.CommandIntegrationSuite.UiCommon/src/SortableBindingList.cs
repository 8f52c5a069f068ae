using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Torritix.CommandIntegrationSuite.UiCommon
{
    /// <summary>
    /// A binding list that a grid can sort by clicking a column header: the items are ordered by
    /// the column's property (values that compare, else their text).
    /// </summary>
    public class SortableBindingList<T> : BindingList<T>
    {
        private bool _isSorted;
        private ListSortDirection _sortDirection;
        private PropertyDescriptor _sortProperty;

        public SortableBindingList(List<T> list) : base(list)
        {
        }

        protected override bool SupportsSortingCore => true;

        protected override bool IsSortedCore => _isSorted;

        protected override ListSortDirection SortDirectionCore => _sortDirection;

        protected override PropertyDescriptor SortPropertyCore => _sortProperty;

        protected override void ApplySortCore(PropertyDescriptor property, ListSortDirection direction)
        {
            // The cast holds because the only constructor hands a List<T> to the base class, which
            // keeps it as Items.
            var items = (List<T>)Items;
            Comparison<T> ascending = (a, b) => Compare(property.GetValue(a), property.GetValue(b));
            // Descending swaps the arguments instead of negating the result; List.Sort is
            // unstable, so equal values may change order.
            items.Sort(direction == ListSortDirection.Ascending ? ascending : (a, b) => ascending(b, a));

            _sortProperty = property;
            _sortDirection = direction;
            _isSorted = true;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            // The items keep their sorted order; only the sort state is cleared.
            _isSorted = false;
            _sortProperty = null;
        }

        private static int Compare(object a, object b)
        {
            if (a == null || b == null)
            {
                // Nulls sort before any value; two nulls are equal.
                return a == null ? (b == null ? 0 : -1) : 1;
            }

            // Mixed types compare by text: an int 10 against a long 9 compares "10" with "9", so
            // 10 comes first.
            return a is IComparable comparable && a.GetType() == b.GetType()
                ? comparable.CompareTo(b)
                : string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
        }
    }
}
