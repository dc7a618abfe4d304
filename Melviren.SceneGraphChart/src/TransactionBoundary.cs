using System;

namespace Melviren.SceneGraphChart {
    /// <summary>
    /// Marks a section as a single transaction.
    /// </summary>
    /// <remarks>
    /// Sections can be nested.
    /// </remarks>
    /// <example>
    /// <code>
    /// void Foo() {
    ///   // Everything must move together.  
    ///   using (new TransactionBoundary()) {
    ///     SetColor(...);
    ///     HideAxisTriad(...);
    ///     DisableLighting(...);
    ///   }
    /// }
    /// </code>
    /// </example>
    ///
    public class TransactionBoundary : IDisposable {
       /// <summary>
       /// Each boundary raises the native transaction count once on creation and lowers it once on
       /// dispose, which is what lets boundaries nest.
       /// </summary>
       public TransactionBoundary() {
          Melviren_SceneGraph_TransactionIncrement();
       }

       /// <summary>
       /// The flag makes a second Dispose do nothing, so the count is never lowered twice for one
       /// boundary.
       /// </summary>
       public void Dispose() {
          lock(_sync) {
             if (!_disposed) {
                Melviren_SceneGraph_TransactionDecrement();
                _disposed = true;
             }
          }
       }

       [System.Runtime.InteropServices.DllImport("SceneGraphChart.Components.dll", EntryPoint = "Melviren_SceneGraph_TransactionIncrement")]
       static extern void Melviren_SceneGraph_TransactionIncrement();

       [System.Runtime.InteropServices.DllImport("SceneGraphChart.Components.dll", EntryPoint = "Melviren_SceneGraph_TransactionDecrement")]
       static extern void Melviren_SceneGraph_TransactionDecrement();

       bool   _disposed     = false;
       object _sync         = new object();
    }
}
