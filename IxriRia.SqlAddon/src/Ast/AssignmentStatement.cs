using System;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.ParserGenerator;
using System.ComponentModel;


namespace IxriRia.SqlAddon.Ast {
	/// <summary>
	/// Defines an assignment statement.
	/// </summary>
	public class AssignmentStatement : Statement {

    #region Constants
		/// <summary>
		/// The context ID for the variable name.
		/// </summary>
		public const byte VariableNameContextID = (byte)5;

		/// <summary>
		/// The context ID for the expression.
		/// </summary>
		public const byte ExpressionContextID = (byte)6;

		/// <summary>
		/// A protected constant defining the starting context ID for the <c>AssignmentStatement</c> class.
		/// </summary>
		protected const byte AssignmentStatementContextIDBase = (byte)7;
		#endregion
	
    #region Constructors

		///<summary>
		/// Creates a new AssignmentStatement instance.
		///</summary>
		///<param name="variableName">An <see cref="Identifier"/> instance which identifies the name of the variable being assigned to.</param>
		///<param name="expression">An <see cref="Expression"/> instance which assigns a value to the variable <b>variableName</b>.</param>
		///<param name="textRange">The text offsets within the text snapshot of the document for this node (when the document was last parsed).</param>
		///<remarks>No other constructor exists because <b>variableName</b>, <b>expression</b>, <b>textRange</b> are required.</remarks>
		public AssignmentStatement(Identifier variableName, Expression expression, TextRange textRange) : this(textRange) {
			// Both values are stored as child nodes under their context IDs, after the base
			// constructor has set the range.
			VariableName = variableName;
			Expression = expression;
		}
		/// <summary>
		/// Initializes a new instance of the <c>AssignmentStatement</c> class.
		/// </summary>
		public AssignmentStatement() { }
		/// <summary>
		/// Initializes a new instance of the <c>AssignmentStatement</c> class.
		/// </summary>
		/// <param name="textRange">The text offsets within the text snapshot of the document for this node (when the document was last parsed).</param>
		public AssignmentStatement(TextRange textRange) : base(textRange) { }
		#endregion
		

		#region AcceptCore
		/// <summary>
		/// Accepts the specified <see cref="AstVisitor"/> instance.
		/// </summary>
		/// <param name="visitor">The <see cref="AstVisitor"/> to accept.</param>
		protected override void AcceptCore(AstVisitor visitor) {
			// Child nodes, the variable and the expression, are visited only when OnVisiting
			// returns true. OnVisited always runs.
			if (visitor.OnVisiting(this)) {
				if (this.ChildNodeCount > 0) AcceptChildren(visitor, this.ChildNodes);
			}
			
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
			get { return SimpleNodeType.AssignmentStatement; }
		}
		#endregion
	
    /// <summary>
		/// Gets or sets the node used to identify the variable being assigned to.
		/// </summary>
		/// <value>The node used to identify the variable being assigned to.</value>
		[Description("The name of the field."), DefaultValue(null), Category("Behavior")]
		public Identifier VariableName {
			get { return this.GetChildNode(AssignmentStatement.VariableNameContextID) as Identifier; }
			// Replace puts the identifier into the VariableNameContextID slot, replacing any
			// earlier one.
			set { this.ChildNodes.Replace(value, AssignmentStatement.VariableNameContextID); }
		}
		/// <summary>
		/// Gets or sets the expression that performs the assignment.
		/// </summary>
		/// <value>The expression that performs the assignment.</value>
		[Description("The name of the field."), DefaultValue(null), Category("Behavior")]
		public Expression Expression {
			get { return this.GetChildNode(AssignmentStatement.ExpressionContextID) as Expression; }
			// Replace puts the expression into the ExpressionContextID slot, replacing any earlier
			// one.
			set { this.ChildNodes.Replace(value, AssignmentStatement.ExpressionContextID); }
		}
		#region DisplayText
		/// <summary>
		/// Gets a description for use by visual elements like IntelliPrompt and standard outlining nodes.
		/// </summary>
		/// <value>The text that should be displayed by visual elements to describe this node.</value>
		[Category("Behavior"), Description("A description for use by visual elements like IntelliPrompt and standard outlining nodes."), DefaultValue(""), Browsable(false)]
		public override string DisplayText {
			// VariableName must be set. The parser always passes it to the three-argument
			// constructor. Example: "Assignment of total".
			get { return "Assignment of " + this.VariableName.Text; }
		}
		#endregion
	}
}
