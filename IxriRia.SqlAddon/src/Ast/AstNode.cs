namespace IxriRia.SqlAddon.Ast {
	using ActiproSoftware.SyntaxEditor;

	/// <summary>
	/// AstNode is the base class for all AST nodes in the test scripting language.
	/// </summary>
	public abstract class AstNode : AstNodeBase {

		/// <summary>
		/// Stores the context ID for nodes in this language (starting after default languages).
		/// </summary>
		protected const byte AstNodeContextIDBase = (byte)5;

		/// <summary>
		/// Accepts a visitor that traverses this node.
		/// </summary>
		/// <param name="visitor">The visitor to accept.</param>
		public void Accept(AstVisitor visitor) {
			// Ask the visitor to begin visiting this node
			if (visitor.OnPreVisiting(this))
				AcceptCore(visitor);

			// Tell the visitor we're done visiting this node
			visitor.OnPostVisited(this);
		}
		/// <summary>
		/// Accepts a visitor that traverses the child node.
		/// </summary>
		/// <param name="visitor">The visitor to accept.</param>
		/// <param name="childNode">The child node to visit.</param>
		public void AcceptChild(AstVisitor visitor, AstNode childNode) {
			// A null child is skipped silently, so optional children need no check at the call
			// site; pre and post visit callbacks then fire for neither.
			if (childNode != null)
				childNode.Accept(visitor);
		}
		/// <summary>
		/// Accepts a visitor that traverses all items in the node list.
		/// </summary>
		/// <param name="visitor">The visitor to accept.</param>
		/// <param name="nodeList">The node list of child nodes to visit.</param>
		public void AcceptChildren(AstVisitor visitor, IAstNodeList nodeList) {
			// A null list is treated as empty rather than an error.
			if (nodeList != null) {
				for (int i = 0; i < nodeList.Count; i++) {
					// Entries that are not AstNode cannot take an AstVisitor, so they are stepped
					// over instead of failing the cast.
					if (nodeList[i] is AstNode)
						((AstNode)(nodeList[i])).Accept(visitor);
				}
			}
		}
		/// <summary>
		/// Accepts a visitor that traverses nodes that directly implement this node.
		/// </summary>
		/// <param name="visitor">The visitor to accept.</param>
		protected abstract void AcceptCore(AstVisitor visitor);
		/// <summary>
		/// Gets the type of this node as a <see cref="SimpleNodeType"/> enumeration value.
		/// </summary>
		public abstract SimpleNodeType NodeType { get; }

		/// <summary>
		/// Initializes a new instance of <see cref="AstNode"/>.
		/// </summary>
		public AstNode() {}
		/// <summary>
		/// Initializes a new instance of <see cref="AstNode"/>.
		/// </summary>
		/// <param name="textRange">A <see cref="TextRange"/> indicating the offset and length of the node.</param>
		public AstNode(TextRange textRange) : base(textRange) {}

		/// <summary>
		/// Held as a byte, so only context IDs 0 through 255 survive a round trip.
		/// </summary>
		private byte contextID;
		/// <summary>
		/// Gets or sets the context ID.
		/// </summary>
		/// <value>The context ID.</value>
		public override int ContextID {
			// The cast keeps only the low eight bits, so a value of 261 is stored and read back as
			// 5, and negative values wrap as well.
			set { this.contextID = (byte)value; }
			get { return contextID; }
		}

		/// <summary>
		/// Gets the image index.
		/// </summary>
		/// <value>The image index.</value>
		public override int ImageIndex { get { return 51; } }

	}
}
