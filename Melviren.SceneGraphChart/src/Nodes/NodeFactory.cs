/*
 * Maps node classes to native model factories that create their underlying INode, and to delegates
 * that wrap that INode in a managed Node. The constructor fills the maps with the built-in node
 * kinds. The Create overloads go from a C# type to a new native node and its wrapper. StaticCreate
 * and Clone go the other way, from an existing native node's TypeId to the registered wrapper
 * delegate. Lookup by C# type is per instance, while lookup by native type id uses one static map
 * shared by every NodeFactory, so the last registration for an id wins across instances.
 */
namespace Melviren.SceneGraphChart.Nodes {
    using Components;
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    public class NodeFactory {

        /// <summary>
        /// Thrown by Create when no factory was registered on this instance for the requested C#
        /// type; the field keeps that type for the caller.
        /// </summary>
        public class UnknownNodeTypeExcept : Exception {
            public Type type;
            public UnknownNodeTypeExcept(Type p_type) : base(String.Format("{0} : Is not a supported node type", p_type.ToString())) { type = p_type; }
        }
        /// <summary>
        /// Thrown by Create&lt;NodeT&gt; when the delegate registered for NodeT returns a node that
        /// is not a NodeT.
        /// </summary>
        public class BadFactoryImplementation : Exception { public BadFactoryImplementation() { } }

        /// <summary>
        /// Pairs the creator of the native node with the delegate that wraps its output; the same
        /// value is stored in both maps.
        /// </summary>
        struct FactoryEntry {
            public readonly INodeCreator factory;
            public readonly FactoryMethod constructor;
            public FactoryEntry(INodeCreator factory, FactoryMethod constructor) {
                this.factory = factory; this.constructor = constructor;
            }
        }

        /// <summary>
        /// Per-instance map from C# node type to its entry; registration checks it for duplicates
        /// and Create(Type) reads it.
        /// </summary>
        private Dictionary<Type, FactoryEntry> _csTypeFactories = new Dictionary<Type, FactoryEntry>();
        /// <summary>
        /// Static map from native type id to entry, shared by all instances; locking it also guards
        /// the instance map during registration.
        /// </summary>
        static private Dictionary<Int32, FactoryEntry> _cppTypeFactories = new Dictionary<Int32, FactoryEntry>();

        /// <summary>
        /// Registers each built-in node type with the native type id for its model or chart
        /// factory. Order matters only where two registrations report the same native id, since the
        /// later one replaces the earlier in the static map.
        /// </summary>
        public NodeFactory() {

            FactoryMethod factory = null;

            // Built-in nodes:
            factory = (INode node) => { return new Viewport(node); };
            this.RegisterType<Viewport, ModelFactory>(2, factory);

            factory = (INode node) => { return new SimpleObject(node); };
            this.RegisterType<SimpleObject, ModelFactory>(4, factory);

            factory = (INode node) => { return new Group(node); };
            this.RegisterType<Group, ModelFactory>(1, factory);

            factory = (INode node) => { return new SelectionList(node); };
            this.RegisterType<SelectionList, ModelFactory>(5, factory);

            factory = (INode node) => { return new RenderStyle(node); };
            this.RegisterType<RenderStyle, ModelFactory>(6, factory);

            factory = (INode node) => { return new Legend(node); };
            this.RegisterType<Legend, ModelFactory>(7, factory);

            factory = (INode node) => { return new LegendEntry(node); };
            this.RegisterType<LegendEntry, ModelFactory>(8, factory);

            factory = (INode node) => { return new ColorMap(node); };
            this.RegisterType<ColorMap, ModelFactory>(9, factory);

            factory = (INode node) => { return new Symbol(node); };
            this.RegisterType<Symbol, ModelFactory>(10, factory);

            factory = (INode node) => { return new Bitmap(node); };
            this.RegisterType<Bitmap, ModelFactory>(11, factory);

            factory = (INode node) => { return new Core.SceneCapabilities(node); };
            this.RegisterType<Core.SceneCapabilities, ModelFactory>(12, factory);

            factory = (INode node) => { return new Core.Locale(node); };
            this.RegisterType<Core.Locale, ModelFactory>(13, factory);

            factory = (INode node) => { return new Core.SceneGraph(node); };
            this.RegisterType<Core.SceneGraph, ModelFactory>(14, factory);

            factory = (INode node) => { return new AxisContinuous(node); };
            this.RegisterType<AxisContinuous, ChartFactory>(0, factory);

            factory = (INode node) => { return new AxisDiscrete(node); };
            this.RegisterType<AxisDiscrete, ChartFactory>(1, factory);

            factory = (INode node) => { return new ChartXY(node); };
            this.RegisterType<ChartXY, ChartFactory>(2, factory);

            factory = (INode node) => { return new VariableXY(node); };
            this.RegisterType<VariableXY, ChartFactory>(4, factory);

            factory = (INode node) => { return new VariableRenderStyle(node); };
            this.RegisterType<VariableRenderStyle, ChartFactory>(5, factory);

            factory = (INode node) => { return new VariableData(node); };
            this.RegisterType<VariableData, ChartFactory>(6, factory);

            factory = (INode node) => { return new MarkerBar(node); };
            this.RegisterType<MarkerBar, ChartFactory>(3, factory);

            factory = (INode node) => { return new ChartLegendEntry(node); };
            this.RegisterType<ChartLegendEntry, ChartFactory>(7, factory);
        }

        /// <summary>
        /// Wraps an already created native node in its managed Node class.
        /// </summary>
        public delegate Node FactoryMethod(INode comNode);

        /// <summary>
        /// Throws if either argument is null or if T was already registered on this instance. A
        /// repeated native type id is not an error and replaces the static entry, so a second
        /// NodeFactory re-registering the built-ins overwrites the shared entries with its own.
        /// </summary>
        public void RegisterType<T>(INodeCreator factory, FactoryMethod creator) where T : Node {
            lock (_cppTypeFactories) {
                Type type = typeof(T);
                if (creator == null || factory == null) {
                    throw new NullReferenceException("Invalid delgate provided in NodeFactory.RegisterType!");
                }
                if (_csTypeFactories.ContainsKey(type)) {
                    throw new Exception(String.Format("{0} already registered previously in NodeFactory", type));
                }
                // The static key comes from what the creator reports, not directly from the id it
                // was initialised with.
                Int32 typeId = factory.GetCppTypeId;
                FactoryEntry factoryEntry = new FactoryEntry(factory, creator);
                _csTypeFactories.Add(type, factoryEntry);
                if (!_cppTypeFactories.ContainsKey(typeId)) {
                    _cppTypeFactories.Add(typeId, factoryEntry);
                } else {
                    _cppTypeFactories[typeId] = factoryEntry;
                }
            }
        }

        /// <summary>
        /// Builds a native factory of type COMFactoryT, initialises it with the given id and wraps
        /// it in a COMNodeFactory before registering, so each built-in registration needs only an
        /// id and a wrapping delegate.
        /// </summary>
        private void RegisterType<T, COMFactoryT>(Int32 p_typeId, FactoryMethod creator) where T : Node where COMFactoryT : IModelFactory, new() {
            COMFactoryT comFactory = new COMFactoryT();
            comFactory.Initialize(p_typeId);
            INodeCreator factory = new COMNodeFactory(comFactory);
            this.RegisterType<T>(factory, creator);
        }

        /// <summary>
        /// Searches by reflection for a public or non-public constructor taking exactly one INode
        /// and invokes it with the native node; throws when T has no such constructor.
        /// </summary>
        Node InternalFactoryMethod<T>(INode comNode) where T : Node {
            Type type = typeof(T);
            ConstructorInfo[] constructors = type.GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (constructors == null) {
                string error = string.Format("InternalFactoryMethod: {0} No C# node constructors found", type);
                throw new Exception(error);
            }
            foreach (ConstructorInfo ci in constructors) {
                if (ci.GetParameters().Length == 1 && ci.GetParameters()[0].ParameterType == typeof(INode)) {
                    return ci.Invoke(new object[] { comNode }) as Node;
                }
            }
            throw new Exception(string.Format("NodeTypeRegistrar: {0} No C# node constructor found that takes INode", type));
        }

        /// <summary>
        /// First the registered creator makes a new native node, then the delegate wraps it; an
        /// unregistered type throws UnknownNodeTypeExcept before any native node is created.
        /// </summary>
        protected Node Create(Type p_type) {

            FactoryEntry factoryEntry;
            if (!this._csTypeFactories.TryGetValue(p_type, out factoryEntry)) {
                throw new UnknownNodeTypeExcept(p_type);
            }

            // Create underlying COM node
            INode comNode = factoryEntry.factory.Create();
            // Invoke C# constructor
            return factoryEntry.constructor(comNode);
        }

        public NodeT Create<NodeT>() where NodeT : Node {
            Node p_node = this.Create(typeof(NodeT));
            // Catches a delegate registered for NodeT that builds some other Node subclass.
            if (p_node is NodeT) {
                return p_node as NodeT;
            }
            throw new BadFactoryImplementation();
        }

        public NodeT Create<NodeT>(string p_name) where NodeT : Node {
            NodeT p_node = this.Create<NodeT>();
            p_node.Name = p_name;
            return p_node;
        }

        public NodeT Create<NodeT>(Node p_parent) where NodeT : Node {
            NodeT p_node = this.Create<NodeT>();
            p_parent.Attach(p_node);
            return p_node;
        }

        /// <summary>
        /// The name is set before the node is attached to the parent.
        /// </summary>
        public NodeT Create<NodeT>(Node p_parent, string p_name) where NodeT : Node {
            NodeT p_node = this.Create<NodeT>();
            p_node.Name = p_name;
            p_parent.Attach(p_node);
            return p_node;
        }

        /// <summary>
        /// Wraps a native node produced elsewhere; the lock covers only the lookup, and the
        /// delegate runs outside it. A type id with no registration yields an Anonymous wrapper
        /// instead of an error, while an entry whose creator reports an id different from the
        /// node's throws.
        /// </summary>
        internal static Node StaticCreate(INode comNode) {
            FactoryMethod factory = null;
            lock (_cppTypeFactories) {
                FactoryEntry data;
                if (_cppTypeFactories.TryGetValue(comNode.TypeId(), out data)) {
                    if (data.factory.GetCppTypeId != comNode.TypeId()) {
                        throw new Exception(string.Format("COM type {0} does not match factory {1}", comNode.TypeId(), data.factory.GetCppTypeId));
                    }
                    factory = data.constructor;
                }
            }
            if (factory != null) {
                return factory(comNode);
            }
            else {
                return new Anonymous(comNode);
            }
        }

        /// <summary>
        /// Instance entry point to the static lookup; it never consults this instance's C# type
        /// map.
        /// </summary>
        public Node Create(INode comNode) {
            return NodeFactory.StaticCreate(comNode);
        }

        /// <summary>
        /// Clones the native model through the creator registered for its type id, requires the
        /// copy to be non-null and to carry the creator's id, then wraps it with the same delegate;
        /// unlike StaticCreate, an unregistered type throws rather than falling back to Anonymous.
        /// </summary>
        internal static Node Clone(Node node) {
            INodeCreator factory = null;
            FactoryMethod constructor = null;
            lock (_cppTypeFactories) {
                FactoryEntry data;
                if (_cppTypeFactories.TryGetValue(node.Model.TypeId(), out data)) {
                    factory = data.factory;
                    constructor = data.constructor;
                }
            }
            if (factory != null && constructor != null) {
                INode comNode = factory.Clone(node.Model);
                if (comNode == null) {
                    throw new Exception(string.Format("COM node type {0} could not be cloned", node.Model.TypeId(), factory.GetCppTypeId));
                }
                if (factory.GetCppTypeId != comNode.TypeId()) {
                    throw new Exception(string.Format("COM node type {0} does not match factory {1}", node.Model.TypeId(), factory.GetCppTypeId));
                }
                return constructor(comNode);
            }
            throw new Exception(string.Format("Unable to clone node {0} as we could not determine an appropriate factory", node));
        }
    }
}
