using System;
using System.Text;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.ParserGenerator;
using System.ComponentModel;


namespace IxriRia.SqlAddon.Ast {
	/// <summary>
	/// Defines a named code block that can accept parameters.
	/// </summary>
	public class FunctionDeclaration : AstNode, ICollapsibleNode, IOutliningNodeParseData {

		#region Constants

		/// <summary>
		/// The context ID for the block statement.
		/// </summary>
		public const byte BlockStatementContextID = (byte)5;

		/// <summary>
		/// The context ID for the name.
		/// </summary>
		public const byte NameContextID = (byte)6;

		/// <summary>
		/// The context ID for the parameters.
		/// </summary>
		public const byte ParameterContextID = (byte)7;

		/// <summary>
		/// A protected constant defining the starting context ID for the <c>FunctionDeclaration</c> class.
		/// </summary>
		protected const byte FunctionDeclarationContextIDBase = (byte)8;
		#endregion

		#region Variables
		/// <summary>
		/// -1 means the offset has not been set. IsCollapsible relies on this value.
		/// </summary>
		private int blockEndOffset = -1;
		private int blockStartOffset = -1;
		#endregion
	
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <c>FunctionDeclaration</c> class.
		/// </summary>
		public FunctionDeclaration() { }

		/// <summary>
		/// Initializes a new instance of the <c>FunctionDeclaration</c> class.
		/// </summary>
		/// <param name="textRange">The text offsets within the text snapshot of the document for this node (when the document was last parsed).</param>
		public FunctionDeclaration(TextRange textRange) : base(textRange) { }
		#endregion
		

		#region AcceptCore
		/// <summary>
		/// Accepts the specified <see cref="AstVisitor"/> instance.
		/// </summary>
		/// <param name="visitor">The <see cref="AstVisitor"/> to accept.</param>
		protected override void AcceptCore(AstVisitor visitor) {
			// Child nodes are visited only when OnVisiting returns true. OnVisited is always
			// called.
			if (visitor.OnVisiting(this)) {
				if (this.ChildNodeCount > 0) AcceptChildren(visitor, this.ChildNodes);
			}
			
			visitor.OnVisited(this);
		}

		#endregion

		#region ImageIndex
		/// <summary>
		/// Gets the index of the image from an <see cref="ImageList"/> to illustrate this node.
		/// </summary>
		/// <value>An <see cref="Int32"/> containing an <see cref="ImageList"/> index which illustrates this node.</value>
		/// <remarks>By default, a value of -1 is returned for no image; however, some node types may need to override this property and provide specific values.</remarks>
		[Category("Behavior"), Description("The index of the image from an ImageList to illustrate this node."), DefaultValue(-1), Browsable(false)]
		public override int ImageIndex {
			// Every function declaration shows the same image, whatever its contents.
			get { return 15; }
		}
		#endregion

		#region NodeType

		/// <summary>
		/// Gets the <see cref="SimpleNodeType"/> for the node.
		/// </summary>
		/// <value>A <see cref="SimpleNodeType"/>.</value>
		[Category("Behavior"), Description("The SimpleNodeType of the node."), Browsable(false)]
		public override SimpleNodeType NodeType {
			get { return SimpleNodeType.FunctionDeclaration; }
		}
		#endregion
	
		/// <summary>
		/// Gets or sets the body block statement.
		/// </summary>
		/// <value>The body block statement.</value>
		[Description("The name of the field."), DefaultValue(null), Category("Behavior")]
		public BlockStatement BlockStatement {
			// Child nodes are stored in slots keyed by context ID. Replace puts the value into
			// that slot, replacing any earlier child there.
			get { return this.GetChildNode(FunctionDeclaration.BlockStatementContextID) as BlockStatement; }
			set { this.ChildNodes.Replace(value, FunctionDeclaration.BlockStatementContextID); }
		}
		/// <summary>
		/// Gets or sets the node used to identify the function.
		/// </summary>
		/// <value>The node used to identify the function.</value>
		[Description("The name of the field."), DefaultValue(null), Category("Behavior")]
		public Identifier Name {
			get { return this.GetChildNode(FunctionDeclaration.NameContextID) as Identifier; }
			set { this.ChildNodes.Replace(value, FunctionDeclaration.NameContextID); }
		}
		/// <summary>
		/// Returns a collection of all the parameters.
		/// </summary>
		/// <value>A collection of all the parameters.</value>
		public IAstNodeList Parameters {
			// A new wrapper is returned on each call. It reads and writes this node's children
			// stored under ParameterContextID, so adding to it adds child nodes here.
			get { return new AstNodeListWrapper(this, FunctionDeclaration.ParameterContextID); }
		}
		#region ICollapsibleNode Members

		/// <summary>
		/// Folding uses the block offsets, not the node's own offsets, so the signature stays
		/// visible when the body is collapsed.
		/// </summary>
		int ICollapsibleNode.EndOffset {
			get { return blockEndOffset; }
		}
		bool ICollapsibleNode.IsCollapsible {
			// The block start must be set. Then either the start lies before the end, or the end
			// is still unset. For example, start 40 and end -1 is collapsible; start 40 and end 40
			// is not.
			get { return ((blockStartOffset != -1) && ((blockStartOffset < blockEndOffset) || (blockEndOffset == -1))); }
		}
		int ICollapsibleNode.StartOffset {
			get { return blockStartOffset; }
		}
		#endregion

		#region IOutliningNodeParseData Members
		/// <summary>
		/// The outlining indicator is always shown for a function.
		/// </summary>
		bool IOutliningNodeParseData.IndicatorVisible {
			get { return true; }
		}
		bool IOutliningNodeParseData.IsLanguageTransition {
			get { return false; }
		}
		#endregion
		#region BlockEndOffset
	
				/// <summary>
		/// Gets or sets the BlockEndOffset.
		/// </summary>
		/// <value>An <see cref="int"/>.</value>
		[Description("The BlockEndOffset."), DefaultValue(-1), Category("Behavior")]
		public int BlockEndOffset {
			get { return blockEndOffset; }
			set { blockEndOffset = value; }
		}
		#endregion

		#region BlockStartOffset
	
				/// <summary>
		/// Gets or sets the BlockStartOffset.
		/// </summary>
		/// <value>An <see cref="int"/>.</value>
		[Description("The BlockStartOffset."), DefaultValue(-1), Category("Behavior")]
		public int BlockStartOffset {
			get { return blockStartOffset; }
			set { blockStartOffset = value; }
		}
		#endregion


		#region DisplayText
		/// <summary>
		/// Gets a description for use by visual elements like IntelliPrompt and standard outlining nodes.
		/// </summary>
		/// <value>The text that should be displayed by visual elements to describe this node.</value>
		[Category("Behavior"), Description("A description for use by visual elements like IntelliPrompt and standard outlining nodes."), DefaultValue(""), Browsable(false)]
		public override string DisplayText {
			get {
				StringBuilder result = new StringBuilder();
				result.Append("Function ");
				// Name must be set. The parser only adds a declaration to the tree after its name
				// has matched.
				result.Append(this.Name.Text);
				result.Append("(");
				IAstNodeList parms = this.Parameters;
				for (int i = 0; i < parms.Count; i++) {
					if (i > 0) result.Append(", ");
					// Each parameter is assumed to be an Identifier, which is what the parser
					// stores. Example output: "Function add(a, b)".
					result.Append(((Identifier)parms[i]).Text);
				}
				result.Append(")");

				return result.ToString();
			}
		}
		#endregion

		#region NavigationOffset
		/// <summary>
		/// Gets the text offset to use when navigating to this node.
		/// </summary>
		/// <value>The text offset to use when navigating to this node.</value>
		[Category("Behavior"), Description("The text offset to use when navigating to this node."), DefaultValue(-1), Browsable(false)]
		public override int NavigationOffset {
			get {
				Identifier node = this.Name;
				// The editor navigates to the function name when it has an offset, and otherwise
				// falls back to the node's own start.
				if (node != null)
					if (node.HasStartOffset) return node.NavigationOffset;
				return base.NavigationOffset;
			}
		}
		#endregion
	
	}
}
