namespace IxriRia.SqlAddon.Ast {
	using System;
	using ActiproSoftware.SyntaxEditor;

	/// <summary>
	/// Represents a code file statement.
	/// </summary>
	public abstract class Statement : AstNode {

		/// <summary>
		/// Stores the context ID for nodes in this language (starting after AstNode's context).
		/// </summary>
		protected const byte StatementContextIDBase = (byte)5;

		/// <summary>
		/// Initializes a new instance of <see cref="Statement"/>.
		/// </summary>
		public Statement() {}
		/// <summary>
		/// Initializes a new instance of <see cref="Statement"/>.
		/// </summary>
		/// <param name="textRange">A <see cref="TextRange"/> indicating the offset and length of the node.</param>
		public Statement(TextRange textRange) : base(textRange) {}

	}

	/// <summary>
	/// Represents a variable definition statement in a code file.
	/// </summary>
	public class VariableDeclarationStatement : Statement {

		/// <summary>
		/// Identifies the context ID of the variable name.
		/// </summary>
		public const byte VariableNameContextID = 5;

		/// <summary>
		/// Stores the context ID for nodes in this language (starting after Statement's context).
		/// </summary>
		protected const byte VariableDeclarationStatementContextIDBase = (byte)6;

		/// <summary>
		/// Initializes a new instance of <see cref="VariableDeclarationStatement"/>.
		/// </summary>
		/// <param name="variableName">The name of the variable.</param>
		/// <param name="textRange">A <see cref="TextRange"/> indicating the offset and length of the node.</param>
		public VariableDeclarationStatement(Identifier variableName, TextRange textRange) : this(textRange) {
			// Stored through the child node list under VariableNameContextID, so the name is
			// visited as a child and replaces any earlier name node.
			this.VariableName = variableName;
		}
		/// <summary>
		/// Initializes a new instance of <see cref="VariableDeclarationStatement"/>.
		/// </summary>
		public VariableDeclarationStatement() {}
		/// <summary>
		/// Initializes a new instance of <see cref="VariableDeclarationStatement"/>.
		/// </summary>
		/// <param name="textRange">A <see cref="TextRange"/> indicating the offset and length of the node.</param>
		public VariableDeclarationStatement(TextRange textRange) : base(textRange) {}

		/// <summary>
		/// Accepts a visitor that traverses this node.
		/// </summary>
		/// <param name="visitor">The visitor to accept.</param>
		protected override void AcceptCore(AstVisitor visitor) {
			// Children, including the variable name, are walked only when OnVisiting returns true.
			if (visitor.OnVisiting(this)) {
				if (this.ChildNodeCount > 0)
					this.AcceptChildren(visitor, this.ChildNodes);
			}
			// Called whether or not the children were visited, keeping each OnVisiting paired with
			// an OnVisited.
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets the type of this node as a <see cref="SimpleNodeType"/> enumeration value.
		/// </summary>
		public override SimpleNodeType NodeType { get { return SimpleNodeType.VariableDeclarationStatement; } }

		/// <summary>
		/// Gets or sets the variable name.
		/// </summary>
		public Identifier VariableName {
			// Null when no child carries VariableNameContextID or that child is not an Identifier.
			get { return this.GetChildNode(VariableNameContextID) as Identifier; }
			// Replace keeps at most one child under this context ID rather than adding a second
			// name node.
			set { this.ChildNodes.Replace(value, VariableNameContextID); }
		}

		/// <summary>
		/// Gets the display text for this AST node.
		/// </summary>
		public override string DisplayText { get { return "Variable Declaration of " + VariableName.Text; } }

	}
}
