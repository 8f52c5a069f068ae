// Stand-in for System.Management: the objects a query returned.
using System;
using System.Collections;
using System.Collections.Generic;

namespace System.Management
{
    public partial class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementBaseObject> _items;

        internal ManagementObjectCollection(List<ManagementBaseObject> items)
        {
            _items = items;
        }

        public int Count => _items.Count;

        public IEnumerator GetEnumerator() => _items.GetEnumerator();

        /// <summary>
        /// Releases nothing, unlike the real collection, which frees its WMI enumerator.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
