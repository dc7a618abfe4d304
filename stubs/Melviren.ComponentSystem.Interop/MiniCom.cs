// Replacement for the maker's component library (Melviren.ComponentSystem.Interop), which cannot be had:
// MiniCom plays the COM class registry for the renderer stand-in, and the BSTR marshaler.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Melviren.ComponentSystem.Interop
{
    public static class MiniCom
    {
        /// <summary>
        /// The assembly that serves the classes of SceneGraphChart.Components.dll (the renderer stand-in).
        /// </summary>
        public const string ServerAssembly = "SceneGraphChart.Components.StandIn";

        public static int MelvirenCoInitialize(IntPtr p_reserved)
        {
            return 0;
        }

        /// <summary>
        /// The server assembly, from beside this one when the application does not find it.
        /// </summary>
        static Assembly Server()
        {
            try
            {
                return Assembly.Load(ServerAssembly);
            }
            catch (System.IO.FileNotFoundException)
            {
                return Assembly.LoadFrom(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(MiniCom).Assembly.Location), ServerAssembly + ".dll"));
            }
        }

        /// <summary>
        /// Returns the IUnknown of a new instance of the class registered for the CLSID of p_type.
        /// </summary>
        public static IntPtr MelvirenCoCreateInstance(Type p_type, IntPtr p_outer)
        {
            Guid clsid = p_type.GUID;
            Type server = null;
            try
            {
                server = Server().GetTypes().FirstOrDefault(t => t.IsClass && !t.IsCOMObject && t.GUID == clsid && t.IsDefined(typeof(GuidAttribute), false));
            }
            catch (Exception e)
            {
                throw new COMException(String.Format("Class {0} ({1}) is not registered: {2}", p_type.Name, clsid, e.Message), unchecked((int)0x80040154));
            }
            if (server == null)
                throw new COMException(String.Format("Class {0} ({1}) is not registered.", p_type.Name, clsid), unchecked((int)0x80040154));
            return Marshal.GetIUnknownForObject(Activator.CreateInstance(server));
        }
    }

    /// <summary>
    /// Custom marshaler for strings that cross as BSTR.
    /// </summary>
    public class BSTRMarshaler : ICustomMarshaler
    {
        private static readonly BSTRMarshaler _instance = new BSTRMarshaler();

        public static ICustomMarshaler GetInstance(string p_cookie)
        {
            return _instance;
        }

        public IntPtr MarshalManagedToNative(object p_managed)
        {
            return p_managed == null ? IntPtr.Zero : Marshal.StringToBSTR((string)p_managed);
        }

        public object MarshalNativeToManaged(IntPtr p_native)
        {
            return p_native == IntPtr.Zero ? null : Marshal.PtrToStringBSTR(p_native);
        }

        public void CleanUpNativeData(IntPtr p_native)
        {
            if (p_native != IntPtr.Zero)
                Marshal.FreeBSTR(p_native);
        }

        public void CleanUpManagedData(object p_managed)
        {
        }

        public int GetNativeDataSize()
        {
            return IntPtr.Size;
        }
    }
}
