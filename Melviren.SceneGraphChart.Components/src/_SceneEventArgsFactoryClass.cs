/*
 * Declares a COM-imported class. Creating it with new activates the native object registered under
 * its GUID. Each of its four extern members forwards to that object through IModelFactory.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Resources;

#pragma warning disable 1591

namespace Melviren.SceneGraphChart.Components
{
    /// <summary>
    /// ClassInterfaceType.None means no class interface is generated, so callers reach this object
    /// only by casting to IModelFactory.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("b08042fb-6e19-4cd7-9d0b-5fe5a51f3e69")]
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class _SceneEventArgsFactoryClass : IModelFactory
    {
        /// <summary>
        /// PreserveSig with a void return discards the native HRESULT, so a failed call does not
        /// raise an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In][MarshalAs(UnmanagedType.I4)] int p_modelType);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int GetTypeId();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern INode Create();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern INode Clone([In][MarshalAs(UnmanagedType.Interface)] INode p_node);
    }
}
