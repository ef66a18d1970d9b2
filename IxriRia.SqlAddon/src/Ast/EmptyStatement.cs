using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.ParserGenerator;
using System.ComponentModel;


namespace IxriRia.SqlAddon.Ast {
	/// <summary>
	/// Defines an empty statement.
	/// </summary>
	public class EmptyStatement : Statement {

		#region Constants
		/// <summary>
		/// A protected constant defining the starting context ID for the <c>EmptyStatement</c> class.
		/// </summary>
		protected const byte EmptyStatementContextIDBase = (byte)5;
		#endregion
	
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <c>EmptyStatement</c> class.
		/// </summary>
		public EmptyStatement() { }

		/// <summary>
		/// Initializes a new instance of the <c>EmptyStatement</c> class.
		/// </summary>
		/// <param name="textRange">The text offsets within the text snapshot of the document for this node (when the document was last parsed).</param>
		public EmptyStatement(TextRange textRange) : base(textRange) { }
		#endregion
		

		#region AcceptCore
		/// <summary>
		/// Accepts the specified <see cref="AstVisitor"/> instance.
		/// </summary>
		/// <param name="visitor">The <see cref="AstVisitor"/> to accept.</param>
		protected override void AcceptCore(AstVisitor visitor) {
			// An empty statement has no children, so only the visiting callbacks run here.
			if (visitor.OnVisiting(this)) {
				if (this.ChildNodeCount > 0) AcceptChildren(visitor, this.ChildNodes);
			}
			
			// OnVisited is called even when OnVisiting returned false.
			visitor.OnVisited(this);
		}

		#endregion

		#region NodeType

		/// <summary>
		/// Gets the <see cref="SimpleNodeType"/> for the node.
		/// </summary>
		/// <value>A <see cref="SimpleNodeType"/>.</value>
		[Category("Behavior"), Description("The SimpleNodeType of the node."), Browsable(false)]
		public override SimpleNodeType NodeType {
			// The parser creates this node for a lone semicolon; its range is that semicolon.
			get { return SimpleNodeType.EmptyStatement; }
		}
		#endregion
	
	}
}
