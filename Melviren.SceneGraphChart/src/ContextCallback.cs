/*
 * Receives hover and selection notifications from the scene graph component, turns each reported
 * hit into a HitRecord and applies it to one SceneGraphView. Hover changes are posted to the
 * view's control with BeginInvoke and set or clear the transient selection. Selection add, remove
 * and clear calls are queued in a pending list under a lock. While a
 * SelectionBlockBegin/SelectionBlockEnd bracket is open the queue only grows; otherwise it is
 * flushed at once. A flush hands the batch to the UI manager, which applies the changes in order
 * and publishes one selection event. Each public method catches exceptions and writes them to
 * standard error.
 */
using System;
using System.Collections.Generic;
using Melmedex.UI.Views;
using Melviren.SceneGraphChart.View;

namespace Melviren.SceneGraphChart
{
  internal class ContextCallback : Melviren.SceneGraphChart.Components.IContextCallback
  {
    public ContextCallback(SceneGraphView p_view)
    {
      _view = p_view;
    }

    public void ContextChange(
      string                                p_path, 
      Melviren.SceneGraphChart.Components.INode  p_node, 
      bool                                  p_hasSubordinate,
      ulong                                 p_subordinate,
      bool                                  p_hasContext,
      ulong                                 p_context,
      bool                                  p_hasLoc, 
      Melviren.SceneGraphChart.Components.Vector3 p_location,
      bool                                  p_hasScreenPos,
      Melviren.SceneGraphChart.Components.Pos    p_screenPos)
    {
      try {
        // The record is built on the calling thread, and only the finished object is captured by
        // the posted lambda.
        var rec = GenerateHitRecord(p_path, p_node, p_hasSubordinate, p_subordinate, p_hasContext, p_context, p_hasLoc, p_location);
        // BeginInvoke queues the assignment and returns, so the caller does not wait for the view
        // to update.
        _view.Control.BeginInvoke(new Melmedex.UI.Views.View.OperationDelegate(() => { _view.TransientSelection = rec; }));
      }
      catch(Exception e) {
        Console.Error.WriteLine("SceneGraph: TransientSelection Change failed with: {0}", e);
      }
    }

    public void ContextClear()
    {
      try {
        _view.Control.BeginInvoke(new Melmedex.UI.Views.View.OperationDelegate(() => {_view.TransientSelection = null; } ));
      }
      catch(Exception e) {
        Console.Error.WriteLine("SceneGraph: TransientSelection Clear failed with: {0}", e);
      }
    }

    public void SelectionBlockBegin()
    {
      try { 
        // Blocks nest: every Begin raises the counter by one, and Interlocked keeps the update
        // atomic when callbacks arrive on different threads.
        System.Threading.Interlocked.Increment(ref _selectionBlocks);
      }
      catch (Exception e) {
        Console.Error.WriteLine("SceneGraph: SelectionBlockBegin failed with: {0}", e);
      }
    }

    public void SelectionBlockEnd()
    {
      try {
        // The flush happens only when the outermost block ends. For example, two Begins followed
        // by two Ends give the counts 1, 2, 1, 0, so only the second End dispatches.
        if(0 == System.Threading.Interlocked.Decrement(ref _selectionBlocks)) {
          DispatchPendingSelection();
        }
      }
      catch (Exception e) {
        Console.Error.WriteLine("SceneGraph: SelectionBlockEnd failed with: {0}", e);
      }
    }

    public void SelectionAdd(
      string                                p_path, 
      Melviren.SceneGraphChart.Components.INode  p_node, 
      bool                                  p_hasSubordinate,
      ulong                                 p_subordinate,
      bool                                  p_hasContext,
      ulong                                 p_context,
      bool                                  p_hasLoc, 
      Melviren.SceneGraphChart.Components.Vector3 p_location,
      bool                                  p_hasScreenPos,
      Melviren.SceneGraphChart.Components.Pos    p_screenPos)
    {
      try {
        var rec = GenerateHitRecord(p_path, p_node, p_hasSubordinate, p_subordinate, p_hasContext, p_context, p_hasLoc, p_location);
        // The lock is needed because DispatchPendingSelection swaps this list out under the same
        // lock.
        lock(_pendingLock) _pendingSelection.Add(new Melmedex.Utilities.Pair<HitRecord, SelectionChange>(rec, SelectionChange.Add));
        // Interlocked.Read gives an atomic read of the 64-bit counter. Inside a block the entry
        // just waits in the queue.
        if(0 == System.Threading.Interlocked.Read(ref _selectionBlocks)) {
          DispatchPendingSelection();
        }
      }
      catch(Exception e) {
        Console.Error.WriteLine("SceneGraph: Selection Add failed with: {0}", e);
      }
    }

    public void SelectionRem(
      string                                p_path, 
      Melviren.SceneGraphChart.Components.INode  p_node, 
      bool                                  p_hasSubordinate,
      ulong                                 p_subordinate,
      bool                                  p_hasContext,
      ulong                                 p_context,
      bool                                  p_hasLoc, 
      Melviren.SceneGraphChart.Components.Vector3 p_location,
      bool                                  p_hasScreenPos,
      Melviren.SceneGraphChart.Components.Pos    p_screenPos)
    {
      try {
        var rec = GenerateHitRecord(p_path, p_node, p_hasSubordinate, p_subordinate, p_hasContext, p_context, p_hasLoc, p_location);
        lock(_pendingLock) _pendingSelection.Add(new Melmedex.Utilities.Pair<HitRecord, SelectionChange>(rec, SelectionChange.Remove));
        if(0 == System.Threading.Interlocked.Read(ref _selectionBlocks)) {
          DispatchPendingSelection();
        }
      }
      catch(Exception e) {
        Console.Error.WriteLine("SceneGraph: Selection Remove failed with: {0}", e);
      }
    }

    public void SelectionClear()
    {
      try {
        lock(_pendingLock) {
          // Queued adds and removes are discarded because the clear would wipe their effect
          // anyway. A single Clear marker with a null record takes their place, and later adds are
          // queued after it, for example [Clear, Add A].
          _pendingSelection.Clear();
          _pendingSelection.Add(new Melmedex.Utilities.Pair<HitRecord, SelectionChange>(null, SelectionChange.Clear));
        }
        if(0 == System.Threading.Interlocked.Read(ref _selectionBlocks)) {
          DispatchPendingSelection();
        }
      }
      catch(Exception e) {
        Console.Error.WriteLine("SceneGraph: Selection Clear failed with: {0}", e);
      }
    }

    private enum SelectionChange { Add, Remove, Clear}
    
    /// <summary>
    /// Takes the whole queue and replaces it with a fresh list under the lock, so the UI lambda
    /// walks a private snapshot while new entries go into the new list. An empty queue returns
    /// early and publishes no event.
    /// </summary>
    private void DispatchPendingSelection()
    {
      List<Melmedex.Utilities.Pair<HitRecord, SelectionChange>> pending;
      lock(_pendingLock) {
        if(0 == _pendingSelection.Count)
          return;
        pending = _pendingSelection;
        _pendingSelection = new List<Melmedex.Utilities.Pair<HitRecord, SelectionChange>>();
      }

      // At this point the batch has already been taken from the queue, so returning here drops it.
      if(null == Melmedex.UI.UIManager.Instance || null == Melmedex.UI.UIManager.Instance.EventManager) {
        Console.Error.WriteLine("ERROR: SceneGraph.ContextCallback no valid UIManager or EventManager found!");
        return;
      }
      // Runs asynchronously on the UI manager. The batch is applied in queue order, and one
      // UISelectionEvent is published for the whole batch.
      Melmedex.UI.UIManager.Instance.InvokeAsync("SceneGraph: Selection-Update", () => {
        Melmedex.Utilities.TraceWriter.WriteLine("+Callback - Pre-Selection Count {0}", _view.GetSelection<HitRecord>().Count);
        foreach(var p in pending) {
          switch(p.Second) {
            case SelectionChange.Add:   _view.BaseAddSelection(p.First); break;
            case SelectionChange.Remove:_view.BaseRemSelection(p.First); break;
            case SelectionChange.Clear: _view.BaseClearSelection(); break;
            default:    throw new Exception("SceneGraph.ContextCallback: unknown selections change!");
          }
        }
        Melmedex.UI.UIManager.Instance.EventManager.Publish(new Melmedex.UI.UISelectionEvent(_view));
        Melmedex.Utilities.TraceWriter.WriteLine("+Callback - Post-Selection Count {0}", _view.GetSelection<HitRecord>().Count);
      });
    }

    /// <summary>
    /// Turns each flag/value pair into a nullable: for example, p_hasSubordinate false with
    /// p_subordinate 42 yields a null subordinate. The location's x, y and z are each cast to
    /// float. The native node is wrapped through NodeFactory.
    /// </summary>
    private HitRecord
      GenerateHitRecord(
      string                                p_path, 
      Melviren.SceneGraphChart.Components.INode  p_node, 
      bool                                  p_hasSubordinate,
      ulong                                 p_subordinate,
      bool                                  p_hasContext,
      ulong                                 p_context,
      bool                                  p_hasLoc, 
      Melviren.SceneGraphChart.Components.Vector3 p_location)
    {
      var node = Melviren.SceneGraphChart.Nodes.NodeFactory.StaticCreate(p_node);
      ulong? subordinate = null;
      if(p_hasSubordinate)
        subordinate = p_subordinate;
      ulong? context = null;
      if (p_hasContext)
        context = p_context;
      Melmedex.Math.Vector3f? position = null;
      if(p_hasLoc)
        position = new Melmedex.Math.Vector3f((float)p_location.x, (float)p_location.y, (float)p_location.z);
      return new HitRecord(new NodePath(p_path), node, subordinate, context, position);
    }

    private SceneGraphView _view;
    /// <summary>
    /// Signed 64-bit so that Interlocked.Read can be used on it.
    /// </summary>
    private long _selectionBlocks=0; //When nonzero, don't dispatch pending selection.
    /// <summary>
    /// Not readonly because DispatchPendingSelection replaces the instance on every flush.
    /// </summary>
    private List<Melmedex.Utilities.Pair<HitRecord, SelectionChange>> _pendingSelection = new List<Melmedex.Utilities.Pair<HitRecord, SelectionChange>>();
    /// <summary>
    /// A separate fixed object is needed for locking, since the list reference changes.
    /// </summary>
    private readonly object _pendingLock = new object();
  }
}
