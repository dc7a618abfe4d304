/*
 * Forwards every inspector callback to a sequence of inspectors, so a single walk over the nodes
 * can drive several inspectors at once. The constructor rejects a null sequence or any null
 * element. Each Do* method then calls the same method with the same arguments on each inspector in
 * enumeration order. If one inspector throws, the ones after it are not called for that step.
 */
using System;
using System.Collections.Generic;

namespace Melviren.SceneGraphChart.Testing
{
    public class MultiInspector<NodeT> : IInspector<NodeT> where NodeT : class
  {
    public MultiInspector(IEnumerable<IInspector<NodeT>> inspectors)
    {
      // String.Format with no arguments just returns the message unchanged.
      Assert(inspectors != null, String.Format("null inspectors value is not supported"));

      // Validation enumerates the sequence once. Elements added to it later are never checked.
      foreach(IInspector<NodeT> i in inspectors)
      {
        Assert(i != null, String.Format("null inspector value is not supported"));
      }

      // The reference is kept rather than copied. A lazy sequence is therefore evaluated again on
      // every forwarded call, and changes to the underlying collection show up in later calls.
      _inspectors = inspectors;
    }

    override public void DoBegin(NodeT node)
    {
      // Forwarding in the same order for Begin and End keeps each inspector's begin/end pairs
      // matched in the sequence it sees.
      foreach(IInspector<NodeT> i in _inspectors)
      {
        i.DoBegin(node);
      }
    }

    override public void DoEnd()
    {
      foreach(IInspector<NodeT> i in _inspectors)
      {
        i.DoEnd();
      }
    }

    override public void DoCompositeBegin(String name)
    {
      foreach(var i in _inspectors)
      {
        i.DoCompositeBegin(name);
      }
    }

    override public void DoCompositeEnd()
    {
      foreach(var i in _inspectors)
      {
        i.DoCompositeEnd();
      }
    }

    override public void DoUnmanagedProperty(String name, System.Type valueType, IInspector<NodeT>.ResetPropertyValue resetter, IInspector<NodeT>.IsPropertyDefined isdefined)
    {
      foreach(var i in _inspectors)
      {
        i.DoUnmanagedProperty(name, valueType, resetter, isdefined);
      }
    }

    /// <summary>
    /// The same delegate instances go to every inspector. A setter invoked by one inspector changes
    /// the value that the following inspectors then read.
    /// </summary>
    override public void DoProperty(String name, System.Type valueType, IInspector<NodeT>.GetPropertyValue getter, IInspector<NodeT>.SetPropertyValue setter, IInspector<NodeT>.ResetPropertyValue resetter, IInspector<NodeT>.IsPropertyDefined isdefined)
    {
      foreach(var i in _inspectors)
      {
        i.DoProperty(name, valueType, getter, setter, resetter, isdefined);
      }
    }

    override public void DoReference(String name, System.Type refType, IInspector<NodeT>.GetPropertyValue getter, IInspector<NodeT>.SetPropertyValue setter)
    {
      foreach(var i in _inspectors)
      {
        i.DoReference(name, refType, getter, setter);
      }
    }

    override public void DoReferenceList(String name, System.Type valueType, IInspector<NodeT>.EditReferenceList attacher, IInspector<NodeT>.EditReferenceList detacher, IInspector<NodeT>.ClearReferenceList clearRefList, IInspector<NodeT>.GetReferenceList getRefList)
    {
      foreach(var i in _inspectors)
      {
        i.DoReferenceList(name, valueType, attacher, detacher, clearRefList, getRefList);
      }
    }

    /// <summary>
    /// Throws a plain Exception, so unlike Debug.Assert it is active in every build.
    /// </summary>
    private static void Assert(bool p_expr, String p_message)
    {
      if(!p_expr)
      {
        throw new Exception(p_message);
      }
    }

    IEnumerable<IInspector<NodeT>> _inspectors;
  }
}
