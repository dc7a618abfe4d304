// Replacement for the maker's component library (Melviren.ComponentSystem[.Interop]), which cannot be had:
// the list that crosses the interop boundary and its typed managed wrapper.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: AssemblyVersion("18.2.0.0")]

namespace Melviren.ComponentSystem
{
    /// <summary>
    /// A list that crosses the interop boundary; it holds strings, numbers or node interfaces.
    /// </summary>
    [ComImport]
    [Guid("6f2b9d14-3a7e-4c58-b1e0-9d4c7a2e5f31")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IListCpp
    {
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        Int32 Count();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Item([In] Int32 p_index, [MarshalAs(UnmanagedType.Struct)] out Object p_value);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void Add([In, MarshalAs(UnmanagedType.Struct)] Object p_value);
    }

    /// <summary>
    /// The creatable list: values are kept as they were added.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class VariantColl : IListCpp
    {
        private readonly List<Object> _items = new List<Object>();

        public Int32 Count()
        {
            return _items.Count;
        }

        public void Item(Int32 p_index, out Object p_value)
        {
            p_value = _items[p_index];
        }

        public void Add(Object p_value)
        {
            _items.Add(p_value);
        }
    }
}

namespace Melviren.ComponentSystem.Interop
{
    /// <summary>
    /// Typed view of an IListCpp. Add writes through to the wrapped list.
    /// </summary>
    public class ListCpp<T> : IEnumerable<T>
    {
        private readonly IListCpp _list;

        public ListCpp()
        {
            _list = new VariantColl();
        }

        public ListCpp(IListCpp p_list)
        {
            _list = p_list;
        }

        public ListCpp(IEnumerable<T> p_values) : this()
        {
            foreach (T value in p_values)
                Add(value);
        }

        public IListCpp Component
        {
            get { return _list; }
        }

        public void Add(T p_value)
        {
            _list.Add(p_value);
        }

        public IEnumerator<T> GetEnumerator()
        {
            int count = _list.Count();
            for (int i = 0; i < count; ++i)
            {
                Object value;
                _list.Item(i, out value);
                yield return (value is T || value == null) ? (T)value : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
