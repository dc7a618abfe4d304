/*
 * Adapts an IModelFactory to the INodeCreator interface. Each member forwards its call to the
 * wrapped factory and returns the result unchanged.
 */
using System.Collections.Concurrent;

namespace Melviren.SceneGraphChart.Nodes
{
    internal class COMNodeFactory : INodeCreator {
        private global::Melviren.SceneGraphChart.Components.IModelFactory _factory;
        /// <summary>
        /// Every later call goes to this factory.
        /// </summary>
        internal COMNodeFactory(global::Melviren.SceneGraphChart.Components.IModelFactory factory)
        {
            _factory = factory;
        }

        public int GetCppTypeId { get {
            return _factory.GetTypeId();
        } }
        public global::Melviren.SceneGraphChart.Components.INode Create()
        {
            return _factory.Create();
        }
        public global::Melviren.SceneGraphChart.Components.INode Clone(global::Melviren.SceneGraphChart.Components.INode original)
        {
            return _factory.Clone(original);
        }
    }
}
