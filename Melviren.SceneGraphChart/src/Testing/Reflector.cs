/*
 * Walks one scene-graph object by reflection and reports each of its tagged members to an
 * IInspector as a sequence of callbacks, handing over delegates that read or change that member on
 * the live object. Inspect classifies the runtime type through SceneTypeEntry, which sorts the
 * type's attributes into property, composite and reference lists. It then calls DoBegin, one
 * property callback per tagged property, a DoCompositeBegin/DoCompositeEnd bracket per composite
 * (recursing into nested composites), one reference callback per reference, and finally DoEnd.
 * Every failed check found while walking, or while a handed-out delegate runs, is raised as
 * NodeAccessUnsupported.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Melmedex.Utilities;
using Melviren.SceneGraphChart;
using Melviren.SceneGraphChart.View;
using Melviren.SceneGraphChart.Nodes;
using Melviren.SceneGraphChart.Attributes;
using Melviren.SceneGraphChart.Properties;


namespace Melviren.SceneGraphChart.Testing
{
	/// <summary>
	/// Processes a node and calls back to an inspector to mutate the Node.
	/// Code relies on the underlying scene-graph code also utilizing reflection for performance.
	/// </summary>
	/// <example>
	/// Example class declaration.
	/// 
	///		[SceneNodeDecl]
	///		[SceneNodeComposite(typeof(Color), "Color")]
	///		[SceneNodeReference(typeof(FooNode), "Foo", false)]
	///		[SceneNodeProperty("Name", typeof(System.String))]
	///		[SceneNodeProperty("Count", typeof(System.Int32))]
	///		[SceneNodeProperty("Smoothing", typeof(SmoothingOperation.Enumeration))]
	///		public class TestNode : Melviren.SceneGraphChart.Nodes.Node
	/// </example>
	public class Reflector<NodeT>
		where NodeT : class
	{
		/// <summary>
		/// Divides the capabilities of the Reflector into simple lists
		/// that we can iterate over in the Reflector class.
		/// </summary>
		internal class SceneTypeEntry<T1> where T1 : class
		{
			/// <summary>
			/// How the attributes classified the type; an entry still Unknown after all attributes
			/// are read is rejected at the end of the constructor.
			/// </summary>
			public enum RootType
			{
				Unknown,
				SceneNode,
				CompositeProperty,
			};

			public readonly RootType isA = RootType.Unknown;
			public readonly Type type;

			public readonly IEnumerable<SceneNodeCompositePropertyAttribute> composites;
			public readonly IEnumerable<SceneNodePropertyAttribute> properties;
			public readonly IEnumerable<SceneNodeReferenceAttribute> references;
			/// <summary>
			/// Set from SceneClassAccessDeclAttribute; the delegates check it only after their
			/// reflective call has run, so on a read-only node the change is made first and the
			/// exception follows.
			/// </summary>
			public readonly bool IsReadOnly = false;

			/// <summary>
			/// Classifies the type from its attributes, including inherited ones because
			/// GetCustomAttributes is passed true; a type tagged both as node and composite, a node
			/// not derived from T1, a composite not derived from CompositeProperty, or a type with
			/// neither tag all throw.
			/// </summary>
			public SceneTypeEntry(Type type)
			{
				this.type = type;

				// Define type from attributes.
				List<SceneNodeCompositePropertyAttribute> compositeList = new List<SceneNodeCompositePropertyAttribute>();
				List<SceneNodePropertyAttribute> propertyList = new List<SceneNodePropertyAttribute>();
				List<SceneNodeReferenceAttribute> referenceList = new List<SceneNodeReferenceAttribute>();

				foreach (object attr in type.GetCustomAttributes(true))
				{
					if (attr is SceneNodeDeclAttribute)
					{
						// The check comes before isA is set, so a second tag of the other kind is
						// caught whichever order the attributes arrive in.
						Reflector<T1>.Assert(isA != RootType.CompositeProperty, string.Format("{0} tagged as a composite propery and a node", type));
						isA = RootType.SceneNode;

						// DerivesFrom is false for T1 itself, so a type that is exactly T1 fails
						// here.
						Reflector<T1>.Assert(DerivesFrom<T1>(type), string.Format("{0} is not scene node type", type));
					}
					else if (attr is SceneNodeCompositePropertyDeclAttribute)
					{
						Reflector<T1>.Assert(isA != RootType.SceneNode, string.Format("{0} tagged as a composite propery and a node", type));
						isA = RootType.CompositeProperty;

						Reflector<T1>.Assert(DerivesFrom<CompositeProperty>(type), string.Format("{0} is does not derive from a composite property", type));
					}
					else if (attr is SceneNodeCompositePropertyAttribute)
					{
						compositeList.Add(attr as SceneNodeCompositePropertyAttribute);
					}
					else if (attr is SceneNodeReferenceAttribute)
					{
						referenceList.Add(attr as SceneNodeReferenceAttribute);
					}
					else if (attr is SceneNodePropertyAttribute)
					{
						propertyList.Add(attr as SceneNodePropertyAttribute);
					}
					else if (attr is SceneClassAccessDeclAttribute)
					{
						SceneClassAccessDeclAttribute access = attr as SceneClassAccessDeclAttribute;
						// A later access attribute overwrites an earlier one; with none the node
						// counts as writable.
						IsReadOnly = access.AccessType == SceneClassAccess.ReadOnly;
					}

					composites = compositeList;
					properties = propertyList;
					references = referenceList;
				}

				Assert(isA != RootType.Unknown, string.Format("{0} does not define a composite property or node tag", type));
			}

			public bool IsCompositeProperty
			{
				get { return isA == RootType.CompositeProperty; }
			}

			public bool IsSceneNode
			{
				get { return isA == RootType.SceneNode; }
			}
		}

		/// <summary>
		/// Single exception type for every failed check and every failure inside a delegate; for
		/// the latter the original exception is kept as InnerException.
		/// </summary>
		public class NodeAccessUnsupported : Exception
		{
			public NodeAccessUnsupported(string message)
				: base(message)
			{
			}

			public NodeAccessUnsupported(string message, Exception inner)
				: base(message, inner)
			{
			}
		};

		private IInspector<NodeT> _inspector;

		/// <summary>
		/// The inspector is required because every step of Inspect calls back into it.
		/// </summary>
		public Reflector(IInspector<NodeT> inspector)
		{
			Reflector<NodeT>.Assert(inspector != null, "null inspector value is not supported");
			_inspector = inspector;
		}

		/// <summary>
		/// Throws before DoBegin if the runtime type is untagged or wrongly tagged; a failure after
		/// DoBegin leaves the inspector without a DoEnd call.
		/// </summary>
		public void Inspect(NodeT node)
		{
			// Type info.
			Type type = node.GetType();
			SceneTypeEntry<NodeT> entry = new SceneTypeEntry<NodeT>(type); // Throws by design

			_inspector.DoBegin(node);

			// Build a list of property information that we can then split up.
			Dictionary<string, PropertyInfo> propInfoList = new Dictionary<string,PropertyInfo>();

			// Keyed by name so attributes can find their property; Dictionary.Add throws
			// ArgumentException if two returned properties share a name.
			foreach (PropertyInfo prop in entry.type.GetProperties())
			{
				propInfoList.Add(prop.Name, prop);
			}

			// Process properties.
			DoProperties<NodeT>(node, propInfoList, entry.properties, entry);

			// Process composite properties.
			foreach (SceneNodeCompositePropertyAttribute compAttr in entry.composites)
			{
				PropertyInfo accessor;
				// Every composite attribute must name a public property of the node's runtime
				// type.
				Assert(
					propInfoList.TryGetValue(compAttr.MemberName, out accessor),
					string.Format("{0}: No information about a property found in the property list!",
					compAttr.MemberName));

				DoComposite(node, compAttr, accessor, entry);
			}

			// Process references to nodes.
			foreach (SceneNodeReferenceAttribute attr in entry.references)
			{
				IInspector<NodeT>.SetPropertyValue refSetter = null;
				IInspector<NodeT>.GetPropertyValue refGetter = null;

				PropertyInfo info;
				Assert(
					propInfoList.TryGetValue(attr.MemberName, out info),
					string.Format("{0}: No information about a reference found in the property list!",
					attr.MemberName));

				// DerivesFrom excludes the type itself, so the exact NodeT is accepted by the
				// second test: with NodeT = Node, a reference to Node passes there and a reference
				// to a subclass passes the first test.
				Assert(
					DerivesFrom<NodeT>(attr.ReferenceEntryType) ||
					attr.ReferenceEntryType == typeof(NodeT), // If we have the exact type then we are golden.
					string.Format("{0} Does not derive from {1} and cannot be referenced!",
					attr.ReferenceEntryType,
					typeof(NodeT).Name));
				
				if (attr.IsRefList)
				{
					// The list property is read once here, so all four delegates below act on this
					// one collection object even if the property later returns another.
					MethodInfo refList = info.GetGetMethod(true);
					object propRef = refList.Invoke(node, null);

					Assert(propRef != null, string.Format("{0} node reference is null on type {1}!", attr.MemberName, type));

					IInspector<NodeT>.EditReferenceList attacher = (newRef) =>
					{
						// Attach is looked up by name on the collection's runtime type at each
						// call, public methods only; if it is missing, NodeAccessUnsupported is
						// thrown before anything changes.
						MethodInfo attachMethod = propRef.GetType().GetMethod("Attach");
						Assert(
							attachMethod != null,
							 string.Format("No attach method exists on {0} for node {1}",
							 attr.MemberName,
							 type));

						try
						{
							attachMethod.Invoke(propRef, new object[] { newRef });
							// Runs only after Attach succeeded, and since it sits inside the try,
							// its exception is caught below and rethrown wrapped.
							Assert(!entry.IsReadOnly, "Readonly node is succeeding on Reference.Attach");
						}
						catch (Exception ex)
						{
							// Exceptions from the invoked method arrive wrapped in
							// TargetInvocationException by MethodInfo.Invoke; the error is logged
							// to stderr and rethrown as NodeAccessUnsupported with it as
							// InnerException.
							Console.Error.WriteLine(ex);
							throw new NodeAccessUnsupported("Exception handled at a lower level.", ex);
						}
					};

					IInspector<NodeT>.EditReferenceList detacher = (newRef) =>
					{
						MethodInfo detachMethod = propRef.GetType().GetMethod("Detach");
						Assert(
							detachMethod != null,
							 string.Format("No detach method exists on {0} for node {1}",
							 attr.MemberName,
							 type));

						try
						{
							detachMethod.Invoke(propRef, new object[] { newRef });
							Assert(!entry.IsReadOnly, "Readonly node is succeeding on Reference.Detach");
						}
						catch (Exception ex)
						{
							Console.Error.WriteLine(ex);
							throw new NodeAccessUnsupported("Exception handled at a lower level.", ex);
						}
					};

					IInspector<NodeT>.ClearReferenceList clearRefList = () =>
					{
						// Clear takes no arguments, so Invoke receives null for its parameter
						// array.
						MethodInfo clearMethod = propRef.GetType().GetMethod("Clear");
						Assert(
							clearMethod != null,
							 string.Format("No clear method exists on {0} for node {1}",
							 attr.MemberName,
							 type));

						try
						{
							clearMethod.Invoke(propRef, null);
							Assert(!entry.IsReadOnly, "Readonly node is succeeding on Reference.Clear");
						}
						catch (Exception ex)
						{
							Console.Error.WriteLine(ex);
							throw new NodeAccessUnsupported("Exception handled at a lower level.", ex);
						}
					};

					IInspector<NodeT>.GetReferenceList refEnumerator = () =>
					{
						// A collection that is not enumerable fails only when the inspector asks
						// for the list, and with InvalidCastException rather than
						// NodeAccessUnsupported.
						var propEnum = propRef as System.Collections.IEnumerable;
						if (propEnum == null)
						{
							throw new InvalidCastException("Failed to convert a IEnumerable from reference-list");
						}

						List<NodeT> list = new List<NodeT>();

						foreach (object child in (propRef as System.Collections.IEnumerable))
						{
							// as NodeT yields null for an element of another type, so the list
							// keeps one entry per element but may hold nulls.
							list.Add(child as NodeT);
						}

						return list;
					};
					
					_inspector.DoReferenceList(attr.MemberName, attr.ReferenceEntryType, attacher, detacher, clearRefList, refEnumerator);
				}
				else
				{
					if (refSetter == null)
					{
						refSetter = (value) =>
						{
							// GetSetMethod(true) also finds a non-public setter.
							MethodInfo setter = info.GetSetMethod(true);

							if (value != null)
							{
								// The value must be of the property type or a subclass of it;
								// null skips the check.
								Assert(
									info.PropertyType.IsInstanceOfType(value),
									string.Format("Attach {0} does not accept a value of type {1}",
									info.Name,
									info.PropertyType));
							}

							try
							{
								setter.Invoke(node, new object[] { value });
								Assert(!entry.IsReadOnly, "Ref.Attach is not allowed for readonly node.");
							}
							catch (Exception ex)
							{
								Console.Error.WriteLine(ex);
								throw new NodeAccessUnsupported("Exception handled at a lower level.", ex);
							}
						};
					}

					IInspector<NodeT>.SetPropertyValue refSetterReadonly = refSetter;

					if (refGetter == null)
					{
						refGetter = () =>
						{
							// Exceptions from the getter are not caught here, so they reach the
							// inspector as thrown by MethodInfo.Invoke.
							MethodInfo getter = info.GetGetMethod(true);
							return getter.Invoke(node, null);
						};
					}

					IInspector<NodeT>.GetPropertyValue refGetterCall = refGetter;

					_inspector.DoReference(attr.MemberName, attr.ReferenceEntryType, refGetterCall, refSetterReadonly);
				}
			}

			_inspector.DoEnd();
		}

		/// <summary>
		/// Reads the composite through the public getter of accessor and walks it like a node,
		/// bracketed by DoCompositeBegin/DoCompositeEnd; nodeEntry is the owning node's entry,
		/// passed down unchanged so read-only checks follow the node, not the composite.
		/// </summary>
		private void DoComposite<ParentT>(ParentT parent, SceneNodeCompositePropertyAttribute compAttr, PropertyInfo accessor, SceneTypeEntry<NodeT> nodeEntry)
		{
			MethodInfo accessorGet = accessor.GetGetMethod();
			object comp = accessorGet.Invoke(parent, null);

			Assert(comp != null, string.Format("{0} is a Null composite", compAttr.MemberName));
			Assert(comp is CompositeProperty, string.Format("{0} expected a type that derives from CompositeProperty", compAttr.PropertyType));

			CompositeProperty actualComposite = comp as CompositeProperty;
			Type type = actualComposite.GetType();
			// The entry comes from the object's runtime type, which may be a subclass of the
			// declared property type.
			SceneTypeEntry<NodeT> entry = new SceneTypeEntry<NodeT>(type);

			Assert(entry.IsCompositeProperty, string.Format("{0} not tagged as a composite", type));
			_inspector.DoCompositeBegin(compAttr.MemberName);

			// Build a list of property information that we can then split up.
			Dictionary<string, PropertyInfo> propInfoList = new Dictionary<string, PropertyInfo>();

			foreach (PropertyInfo prop in entry.type.GetProperties())
			{
				propInfoList.Add(prop.Name, prop);
			}

			// Process properties.
			DoProperties<CompositeProperty>(actualComposite, propInfoList, entry.properties, nodeEntry);

			// Process composite properties.
			foreach (SceneNodeCompositePropertyAttribute compAttr2 in entry.composites)
			{
				PropertyInfo accessor2;

				Assert(
					propInfoList.TryGetValue(compAttr2.MemberName, out accessor2),
					string.Format("{0}: No information about a property found in the property list!",
					compAttr2.MemberName));

				// Recursion depth follows the nesting of composite objects; each nested composite
				// emits its own Begin/End pair inside this one.
				DoComposite<CompositeProperty>(actualComposite, compAttr2, accessor2, nodeEntry);
			}

			// Process references to nodes.
			foreach (SceneNodeReferenceAttribute attr in entry.references)
			{
				// Any reference attribute on a composite type aborts the walk, after
				// DoCompositeBegin has already been sent.
				Assert(false, string.Format("{0} composites cannot contains references", type));
			}

			_inspector.DoCompositeEnd();
		}

		/// <summary>
		/// Builds reset and is-defined delegates by naming convention: a member Count needs a
		/// property CountIsDefined (checked now) and a public method CountReset (checked only when
		/// the resetter runs); IntPtr members go to DoUnmanagedProperty without getter or setter,
		/// others need a property named exactly after the member.
		/// </summary>
		private void DoProperties<T>(T instance, Dictionary<string, PropertyInfo> propInfo, IEnumerable<SceneNodePropertyAttribute> properties, SceneTypeEntry<NodeT> nodeEntry)
		{
			foreach (SceneNodePropertyAttribute attr in properties)
			{
				// Handle property reset.
				IInspector<NodeT>.ResetPropertyValue resetter = null;

				{
					// resetMethod may be null here; the resetter reports it only when called, so a
					// node without reset methods can still be inspected.
					MethodInfo resetMethod = instance.GetType().GetMethod(attr.MemberName + "Reset");

					resetter = () =>
					{
						Assert(resetMethod != null, string.Format("No property reset method exists on {0} for node {1}, this node maybe readonly.", attr.MemberName, instance.GetType()));

						try
						{
							resetMethod.Invoke(instance, null);
							Assert(!nodeEntry.IsReadOnly, "Cannot reset a property on a readonly node.");
						}
						catch (Exception ex)
						{
							Console.Error.WriteLine(ex);
							throw new NodeAccessUnsupported("Exception caught at a lower level.", ex);
						}
					};
				}

				// Handle property query.
				IInspector<NodeT>.IsPropertyDefined isdefined = null;

				{
					PropertyInfo isDefinedInfo;
					Assert(
						propInfo.TryGetValue(attr.MemberName + "IsDefined", out isDefinedInfo),
						string.Format("{0}{1}: No information about a property found in the property list!",
						attr.MemberName,
						"IsDefined"));

					isdefined = () =>
					{
						MethodInfo method = isDefinedInfo.GetGetMethod(true);
						// The IsDefined property must return bool; the cast unboxes the result and
						// throws InvalidCastException for any other type.
						return (bool)method.Invoke(instance, null);
					};
				}

				// Make the appropriate call.
				if (attr.PropertyType == typeof(IntPtr))
				{
					_inspector.DoUnmanagedProperty(attr.MemberName, attr.PropertyType, resetter, isdefined);
				}
				else
				{
					PropertyInfo info;
					Assert(
						propInfo.TryGetValue(attr.MemberName, out info),
						string.Format("{0}: No information about a property found in the property list!",
						attr.MemberName));

					IInspector<NodeT>.SetPropertyValue setter = (value) =>
					{
						MethodInfo propMethod = info.GetSetMethod(true);

						Assert(
							propMethod != null,
							string.Format("No property set method exists on {0} for node {1}, this node maybe readonly.",
							attr.MemberName,
							instance.GetType()));

						try
						{
							propMethod.Invoke(instance, new object[] { value });
							Assert(!nodeEntry.IsReadOnly, "Cannot set a property on a readonly node.");
						}
						catch (Exception ex)
						{
							Console.Error.WriteLine(ex);
							throw new NodeAccessUnsupported("Exception handled at a lower level.", ex);
						}
					};

					IInspector<NodeT>.GetPropertyValue getter = () =>
					{
						MethodInfo propMethod = info.GetGetMethod(true);
						return propMethod.Invoke(instance, null);
					};

					// Reports the property's own name and declared type; the attribute's
					// PropertyType only chose between this path and the unmanaged one.
					_inspector.DoProperty(info.Name, info.PropertyType, getter, setter, resetter, isdefined);
				}
			}
		}

		#region Static Code Helpers
		/// <summary>
		/// True when T is a strict base class somewhere up the chain: for C : B : A and T = A, x =
		/// C has base B, then x = B has base A, so true; DerivesFrom&lt;A&gt;(typeof(A)) walks A
		/// then object and returns false. Interfaces are never matched.
		/// </summary>
		private static bool DerivesFrom<T>(Type p_type)
		{
			for (Type x = p_type; x.BaseType != null; x = x.BaseType)
			{
				if (x.BaseType == typeof(T))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Unlike Debug.Assert this always runs and throws NodeAccessUnsupported, so every check is
		/// active in all builds.
		/// </summary>
		private static void Assert(bool p_expr, string p_message)
		{
			if (!p_expr)
			{
				throw new NodeAccessUnsupported(p_message);
			}
		}
		#endregion
	}
}
