/*
 * Maps scene event nodes to managed SceneEventArgs wrappers. The constructor registers four
 * built-in types, each pairing a factory that makes its COM node with a delegate that wraps a
 * node. RegisterType files each pair by .NET type in a per-instance dictionary and by COM type id
 * in a static dictionary that all instances share. Create(Type) and Create<T>() build a fresh COM
 * node from the .NET type. Create(INode) and StaticCreate look up an existing node by its TypeId
 * and fall back to AnonymousEventArgs when no id matches. StaticCreate finds types only after some
 * instance has been constructed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Melviren.SceneGraphChart.Nodes;
using Melviren.SceneGraphChart.Events.Cursor;
using Melviren.SceneGraphChart.Components;
using Melviren.SceneGraphChart.Events;


namespace Melviren.SceneGraphChart.Events
{
	#region SceneEventArgsFactory class
	internal class EventArgsFactory 
	{
        /// <summary>
        /// This dictionary is keyed by COM type id and is static, so all instances share it. It is
        /// also the lock object for registration and for lookup by id. A later registration for the
        /// same id replaces the earlier entry.
        /// </summary>
        static Dictionary<int, FactoryEntry> _cppTypeFactories = new Dictionary<int, FactoryEntry>();
        /// <summary>
        /// Per-instance dictionary keyed by .NET type; registering the same type twice on one
        /// instance throws.
        /// </summary>
        Dictionary<Type, FactoryEntry> _csTypeFactories = new Dictionary<Type, FactoryEntry>();


        /// <summary>
        /// Pairs the factory that produces a COM node with the delegate that wraps such a node in
        /// its managed class.
        /// </summary>
        private struct FactoryEntry
        {
            public readonly Melviren.SceneGraphChart.Nodes.INodeCreator factory;
            public readonly FactoryMethod constructor;

            public FactoryEntry(Melviren.SceneGraphChart.Nodes.INodeCreator factory, FactoryMethod constructor)
            {
                this.factory = factory;
                this.constructor = constructor;
            }
        }

        public delegate SceneEventArgs FactoryMethod(Melviren.SceneGraphChart.Components.INode comNode);

        /// <summary>
        /// Ids 1, 4, 2 and 3 go to NodeLifetimeEventArgs, PendingUpdateCompletedArgs,
        /// CursorChangeEventArgs and PickedArgs. Because the id map is static, constructing a
        /// second instance registers the same ids again and overwrites the shared entries with its
        /// own.
        /// </summary>
        public EventArgsFactory()
        {
            FactoryMethod method;
            int nodeTypeId;

            method = (node) => { return new NodeLifetimeEventArgs(node); };
            nodeTypeId = 1;
            RegisterType<NodeLifetimeEventArgs, Melviren.SceneGraphChart.Components.SceneEventArgsFactory>(nodeTypeId, method);
            
            method = (node) => { return new PendingUpdateCompletedArgs(node); };
            nodeTypeId = 4;
            RegisterType<PendingUpdateCompletedArgs, Melviren.SceneGraphChart.Components.SceneEventArgsFactory>(nodeTypeId, method);
            
            method = (node) => { return new Melviren.SceneGraphChart.Events.Cursor.CursorChangeEventArgs(node); };
            nodeTypeId = 2;
            RegisterType<Melviren.SceneGraphChart.Events.Cursor.CursorChangeEventArgs, Melviren.SceneGraphChart.Components.SceneEventArgsFactory>(nodeTypeId, method);

            RegisterType<PickedArgs, Melviren.SceneGraphChart.Components.SceneEventArgsFactory>(3, 
                (node) => { return new PickedArgs(node); });
        }

		#region public class FactoryException : System.Exception

        /// <summary> UnknownSceneEventArgsTypeExcept : </summary>
        public class UnknownSceneEventArgsTypeExcept : System.Exception
        {
            /// <summary>Callers will figure out what .Net type was attempted to be created </summary>
            public Type type;

            /// <summary> Constructor</summary>
            /// <param name="p_type">The .Nettype that was attempted to be created</param>
            public UnknownSceneEventArgsTypeExcept(Type p_type)
                : base(string.Format("{0} : Is not a supported SceneEventArgs type", p_type.ToString()))
            {
                type = p_type;
            }
        }

        /// <summary> BadFactoryImplementation : </summary>
        public class BadFactoryImplementation : System.Exception
        {
            /// <summary>Constructor</summary>
            public BadFactoryImplementation()
            {
            }
		}
		#endregion 
		
		#region public method RegisterType

        public void RegisterType<T>(INodeCreator factory, FactoryMethod creator)
            where T : SceneEventArgs
        {
            Type type = typeof(T);

            lock (_cppTypeFactories)
            {
                if (creator == null || factory == null)
                {
                    throw new NullReferenceException("Invalid delgate provided in SceneEventArgsFactory.RegisterType!");
                }

                if (_csTypeFactories.ContainsKey(type))
                {
                    throw new Exception(string.Format("{0} already registered previously in SceneEventArgsFactory", type));
                }

                // This is the COM type ID.
                int cppTypeId = factory.GetCppTypeId;

                // Both maps get the same entry, so lookup by .NET type and lookup by id yield the
                // same factory and delegate.
                var entry = new FactoryEntry(factory, creator);

                _csTypeFactories.Add(type, entry);

                // If another .NET type was registered earlier with the same id, lookups by that id
                // now resolve to this entry, while lookups by the older .NET type still keep the
                // old one.
                if (!_cppTypeFactories.ContainsKey(cppTypeId))
                {
                    _cppTypeFactories.Add(cppTypeId, entry);
                }
                else
                {
                    _cppTypeFactories[cppTypeId] = entry;
                }
            }
        }

        // A little bit of syntactic sugar for the common case.
        private void RegisterType<T, COMFactoryT>(int p_typeId, FactoryMethod creator)
            where T : SceneEventArgs
            where COMFactoryT : IModelFactory, new()
        {
            // For a reference type default(COMFactoryT) is null, so a new instance is made with
            // its parameterless constructor. For a value type the default value itself is used.
            COMFactoryT comFactory = default(COMFactoryT) != null ? default(COMFactoryT) : Activator.CreateInstance<COMFactoryT>();

            comFactory.Initialize(p_typeId);

            INodeCreator factory = new COMNodeFactory(comFactory);

            RegisterType<T>(factory, creator);
        }
		#endregion 
		
		#region public method InternalFactoryMethod
        /// <summary>
        /// Searches all public and non-public instance constructors of T and invokes the first one
        /// with exactly one INode parameter. A type without such a constructor ends in the
        /// exception below.
        /// </summary>
        private SceneEventArgs InternalFactoryMethod<T>(Melviren.SceneGraphChart.Components.INode comNode) where T : SceneEventArgs  
        {
            SceneEventArgs item = null;
            Type type = typeof(T);
            
            ConstructorInfo[] ctors = type.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if( ctors == null)
            {
                string sError = string.Format("InternalFactoryMethod: {0} No C# node constructors found", type);
                throw new Exception(sError);
            }

            foreach(ConstructorInfo ctr in ctors)
            {
                ParameterInfo[] args = ctr.GetParameters();
                if(args.Length == 1 && args[0].ParameterType == typeof(Melviren.SceneGraphChart.Components.INode))
                {
                    item = ctr.Invoke(new object[] { comNode }) as SceneEventArgs;
                    return item;
                }
            }

            throw new Exception(string.Format("NodeTypeRegistrar: {0} No C# node constructor found that takes INode", type));
        }
		#endregion 
		
		#region public method Create
        /// <summary>
        /// Throws UnknownSceneEventArgsTypeExcept when p_type was not registered on this instance.
        /// </summary>
        protected SceneEventArgs Create(Type p_type)
        {
            FactoryEntry entry;
            if (!_csTypeFactories.TryGetValue(p_type, out entry))
            {
                throw new UnknownSceneEventArgsTypeExcept(p_type);
            }

            // First create the COM node, then pass it to the constructor of the managed .Net class.
            return entry.constructor(entry.factory.Create());
        }

        /// <summary>
        /// Throws BadFactoryImplementation when the registered delegate returned an object that is
        /// not a SceneEventArgsT, for example because it was registered under the wrong type.
        /// </summary>
        public SceneEventArgsT Create<SceneEventArgsT>() where SceneEventArgsT : SceneEventArgs
        {
            SceneEventArgs node = Create(typeof(SceneEventArgsT));
            if (node is SceneEventArgsT)
            {
                return node as SceneEventArgsT;
            }

            throw new BadFactoryImplementation();
        }

        /// <summary> Called by UI callback to create the respective C# node that handles
        /// C# forwarding of API calls into the COM layer.</summary>
        public SceneEventArgs Create(Melviren.SceneGraphChart.Components.INode comNode)
        {
            FactoryEntry entry;
            lock (_cppTypeFactories)
            {
                // For example, once an instance has been constructed, a node whose TypeId() is 3
                // is wrapped in PickedArgs. An unregistered id falls through to
                // AnonymousEventArgs.
                if (_cppTypeFactories.TryGetValue(comNode.TypeId(), out entry))
                {
                    // Entries are filed under the id their factory reported at registration, and
                    // this throws if the factory now reports a different one.
                    if (entry.factory.GetCppTypeId != comNode.TypeId())
                    {
                        throw new Exception(string.Format("COM type {0} does not match factory {1}", comNode.TypeId(), entry.factory.GetCppTypeId));
                    }

                    return entry.constructor(comNode);
                }

                return new AnonymousEventArgs(comNode);
            }
        }

		/// <summary>
		/// Does the same lookup as Create(INode) but needs no instance. It copies only the delegate
		/// under the lock, so the wrapper constructor runs after the lock is released.
		/// </summary>
		internal static SceneEventArgs StaticCreate(Melviren.SceneGraphChart.Components.INode comNode)
		{
            FactoryMethod construct = null;
            lock (_cppTypeFactories)
            {
                FactoryEntry entry;
                if (_cppTypeFactories.TryGetValue(comNode.TypeId(), out entry))
                {
                    if (entry.factory.GetCppTypeId != comNode.TypeId())
                    {
                        throw new Exception(string.Format("COM type {0} does not match factory {1}", comNode.TypeId(), entry.factory.GetCppTypeId));
                    }

                    construct = entry.constructor;
                }
            }

            if (construct != null)
            {
                return construct(comNode);
            }
            return new AnonymousEventArgs(comNode);
        }
		#endregion 
	}
	#endregion 
}
