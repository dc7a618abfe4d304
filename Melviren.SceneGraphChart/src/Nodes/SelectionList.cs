/*
 * Wraps a node that holds a list of entries and two single references, selected and
 * attachmentPoint. Each single reference is read as the first item returned by GetRefItems and is
 * written with AttachToRef or cleared with ClearFromRef. The entries list is a NodeReferenceList
 * that is created on first access and then reused.
 */
using Melviren.SceneGraphChart.Components;
using Melviren.SceneGraphChart.Properties;
using System.Runtime.CompilerServices;
using Melviren.SceneGraphChart.Attributes;

namespace Melviren.SceneGraphChart.Nodes
{
	/// <summary>
	/// The reference names declared here, "entries", "selected" and "attachmentPoint", are the same
	/// strings the accessors below pass to the base reference methods.
	/// </summary>
	[SceneNodeReference(typeof(Node), NodeReferenceType.RefList, "entries")]
	[SceneNodeReference(typeof(Node), NodeReferenceType.Ref, "selected")]
	[SceneNodeReference(typeof(Node), NodeReferenceType.Ref, "attachmentPoint")]
	[SceneNodeDecl(BranchOrLeaf.Leaf)]
	public class SelectionList : Node
	{
#region Constructors/Destructor
		#region Internal Constructors
		internal SelectionList ( INode p_model )
		: base	( p_model ) // INode
		{
		}
		#endregion // Internal Constructors


#endregion // Constructors/Destructor

#region Methods
#endregion // Methods

#region Public Properties
		[System.Diagnostics.DebuggerBrowsable ( System.Diagnostics.DebuggerBrowsableState.Never )]
		private NodeReferenceList < Node, Node > entries_ref = null;
		public NodeReferenceList<Node,Node> Entries
		{
			get {
				if ( this.entries_ref == null ) {
					this.entries_ref = new NodeReferenceList<Node,Node>( "entries", this );
				}
				return this.entries_ref;
			}
		}
		/// <summary>
		/// The getter returns the first item that GetRefItems yields and ignores any others; it
		/// returns null when there are none.
		/// </summary>
		public Node Selected
		{
			get 
			{
				foreach ( Node item in this.GetRefItems<Node> ( "selected" ) ) {
					return item;
				}
				return null;
			}
			set 
			{
				// Assigning null clears the reference instead of attaching null; any other value
				// is attached under "selected".
				if ( value == null )
				{
					this.ClearFromRef( "selected" );
					return;
				}
				this.AttachToRef( "selected", value );
			}
		}
		/// <summary>
		/// Same first-item-or-null read and null-means-clear write as Selected, using the
		/// "attachmentPoint" reference.
		/// </summary>
		public Node AttachmentPoint
		{
			get 
			{
				foreach ( Node item in this.GetRefItems<Node> ( "attachmentPoint" ) ) {
					return item;
				}
				return null;
			}
			set 
			{
				if ( value == null )
				{
					this.ClearFromRef( "attachmentPoint" );
					return;
				}
				this.AttachToRef( "attachmentPoint", value );
			}
		}
#endregion // Public Properties
	}
}
