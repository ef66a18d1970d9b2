namespace IxriRia.SqlAddon.Ast {
	using ActiproSoftware.SyntaxEditor;

	/// <summary>
	/// Represents a code file expression.
	/// </summary>
	public abstract class Expression : AstNode {

		/// <summary>
		/// Stores the context ID for nodes in this language (starting after AstNode's context).
		/// </summary>
		protected const byte ExpressionContextIDBase = (byte)5;

		/// <summary>
		/// Initializes a new instance of <see cref="Expression"/>.
		/// </summary>
		public Expression() {}
		/// <summary>
		/// Initializes a new instance of <see cref="Expression"/>.
		/// </summary>
		/// <param name="textRange">A <see cref="TextRange"/> indicating the offset and length of the node.</param>
		public Expression(TextRange textRange) : base(textRange) {}

	}

	/// <summary>
	/// Represents a numeric expression in a code file.
	/// </summary>
	public class NumberExpression : Expression {
		/// <summary>
		/// Stores the context ID for nodes in this language (starting after Expression's context).
		/// </summary>
		protected const byte NumberExpressionContextIDBase = (byte)5;

		/// <summary>
		/// Accepts a visitor that traverses this node.
		/// </summary>
		/// <param name="visitor">The visitor to accept.</param>
		protected override void AcceptCore(AstVisitor visitor) {
			// This node keeps its value in a field, not in a child, so the child walk normally
			// finds nothing, yet it stays in step with the other node types.
			if (visitor.OnVisiting(this)) {
				if (this.ChildNodeCount > 0)
					this.AcceptChildren(visitor, this.ChildNodes);
			}
			// Called even when OnVisiting declined, so the visitor always gets the closing call.
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets the type of this node as a <see cref="SimpleNodeType"/> enumeration value.
		/// </summary>
		public override SimpleNodeType NodeType { get { return SimpleNodeType.NumberExpression; } }

		/// <summary>
		/// Initializes a new instance of <see cref="NumberExpression"/>.
		/// </summary>
		/// <param name="number">An integer representing the number expression.</param>
		/// <param name="textRange">A <see cref="TextRange"/> indicating the offset and length of the node.</param>
		public NumberExpression(int number, TextRange textRange) : this(textRange) {
			// Setting the value after the chained constructor keeps the text range set up by the
			// base constructors.
			this.number = number;
		}
		/// <summary>
		/// Initializes a new instance of <see cref="NumberExpression"/>.
		/// </summary>
		public NumberExpression() {}
		/// <summary>
		/// Initializes a new instance of <see cref="NumberExpression"/>.
		/// </summary>
		/// <param name="textRange">A <see cref="TextRange"/> indicating the offset and length of the node.</param>
		public NumberExpression(TextRange textRange) : base(textRange) {}

		/// <summary>
		/// Defaults to 0 when built without a value, so a node made by the parameterless
		/// constructor shows as "Number 0".
		/// </summary>
		private int number;
		/// <summary>
		/// Gets or sets a number expression.
		/// </summary>
		public int Number {
			// Plain field access, so reading it costs nothing and the value never depends on the
			// node's children.
			get { return number; }
			set { number = value; }
		}

		/// <summary>
		/// Gets the display text for this AST node.
		/// </summary>
		public override string DisplayText { get { return "Number " + Number; } }

	}
}
