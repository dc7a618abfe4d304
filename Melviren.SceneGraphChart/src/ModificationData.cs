/*
 * Wraps a native shared-pointer handle to modification data and converts it on demand into a
 * managed Vector3 or Quaternion through two cdecl exports of the components library. Each cast's
 * bool result says whether the data holds that type, and false becomes null. As<T> picks the cast
 * by T and returns null for any other type.
 */
using System.Runtime.InteropServices;
using Melviren.TabularData;
using Melviren.SceneGraphChart.Properties;

namespace Melviren.SceneGraphChart
{
  public class ModificationData
  {
    private readonly Components.IBoostSharedPtr _data;

    /// <summary>
    /// The native bool comes back as a single byte; the out value carries data only when it returns
    /// true.
    /// </summary>
    [DllImport("SceneGraphChart.Components.dll", EntryPoint = "Melviren_SceneGraph_Components_CastModificationDataToVector3", CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I1)]
    static extern bool CastToVector3([In, MarshalAs(UnmanagedType.Interface)] Components.IBoostSharedPtr p_data, out Components.Vector3 p_outValue);

    [DllImport("SceneGraphChart.Components.dll", EntryPoint = "Melviren_SceneGraph_Components_CastModificationDataToQuaternion", CallingConvention = CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I1)]
    static extern bool CastToQuaternion([In, MarshalAs(UnmanagedType.Interface)] Components.IBoostSharedPtr p_data, out Components.Quaternion p_outValue);

    internal ModificationData(Components.IBoostSharedPtr p_data)
    {
      _data = p_data;
    }

    internal Vector3 AsVector3()
    {
      Components.Vector3 value;
      return CastToVector3(_data, out value) ? Vector3.MelvirenV3toVector3(value) : null;
    }
    
    internal Quaternion AsQuaternion()
    {
      Components.Quaternion value;
      // Native fields a, b, c and d go to the constructor in that order.
      return CastToQuaternion(_data, out value) ? new Quaternion(value.a, value.b, value.c, value.d) : null;
    }

    public T As<T>() where T : class
    {
      if (typeof(T) == typeof(Vector3))
      {
        var v3 = AsVector3();
        return (v3 != null) ? v3 as T : default(T);
      }
      else if (typeof(T) == typeof(Quaternion))
      {
        var quat = AsQuaternion();
        return (quat != null) ? quat as T : default(T);
      }

      return default(T);
    }
  }
}
