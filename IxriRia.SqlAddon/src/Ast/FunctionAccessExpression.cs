using System;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.ParserGenerator;
using System.ComponentModel;

namespace IxriRia.SqlAddon.Ast {
	/// <summary>
	/// Defines an expression to call a preexisting function.
	/// </summary>
	public class FunctionAccessExpression : Expression {

		#region Constants
		/// <summary>
		/// The context ID for the function name.
		/// </summary>
		public const byte FunctionNameContextID = (byte)5;

		/// <summary>
		/// The context ID for the arguments.
		/// </summary>
		public const byte ParameterContextID = (byte)6;

		/// <summary>
		/// A protected constant defining the starting context ID for the <c>FunctionAccessExpression</c> class.
		/// </summary>
		protected const byte FunctionAccessExpressionContextIDBase = (byte)7;
		#endregion

		#region Constructors

		///<summary>
		/// Creates a new FunctionAccessExpression instance.
		///</summary>
		///<param name="functionName">An <see cref="Identifier"/> instance which identifies the name of the function.</param>
		///<remarks>No other constructor exists because <b>functionName</b> is a required element.</remarks>
		public FunctionAccessExpression(Identifier functionName) {
			// The name is stored as a child node in the FunctionNameContextID slot, not in a
			// field.
			FunctionName = functionName;
		}
		/// <summary>
		/// Initializes a new instance of the <c>FunctionAccessExpression</c> class.
		/// </summary>
		public FunctionAccessExpression() { }
		/// <summary>
		/// Initializes a new instance of the <c>FunctionAccessExpression</c> class.
		/// </summary>
		/// <param name="textRange">The text offsets within the text snapshot of the document for this node (when the document was last parsed).</param>
		public FunctionAccessExpression(TextRange textRange) : base(textRange) { }
		#endregion

		#region AcceptCore
		/// <summary>
		/// Accepts the specified <see cref="AstVisitor"/> instance.
		/// </summary>
		/// <param name="visitor">The <see cref="AstVisitor"/> to accept.</param>
		protected override void AcceptCore(AstVisitor visitor) {
			// Child nodes, the name and the arguments, are visited only when OnVisiting returns
			// true. OnVisited always runs.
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
			get { return SimpleNodeType.FunctionAccessExpression; }
		}
		#endregion
	
		/// <summary>
		/// Gets or sets the name of the function.
		/// </summary>
		/// <value>The name of the function.</value>
		[Description("The name of the function."), DefaultValue(null), Category("Behavior")]
		public Identifier FunctionName {
			get { return this.GetChildNode(FunctionAccessExpression.FunctionNameContextID) as Identifier; }
			// Replace puts the value into the name slot, replacing any earlier name.
			set { this.ChildNodes.Replace(value, FunctionAccessExpression.FunctionNameContextID); }
		}
		/// <summary>
		/// Returns a collection of all the arguments.
		/// </summary>
		/// <value>A collection of all the arguments.</value>
		public IAstNodeList Parameters {
			// This is a new wrapper over the argument child nodes on every call. Adding to it adds
			// children to this node.
			get { return new AstNodeListWrapper(this, FunctionAccessExpression.ParameterContextID); }
		}
		#region DisplayText
		/// <summary>
		/// Gets a description for use by visual elements like IntelliPrompt and standard outlining nodes.
		/// </summary>
		/// <value>The text that should be displayed by visual elements to describe this node.</value>
		[Category("Behavior"), Description("A description for use by visual elements like IntelliPrompt and standard outlining nodes."), DefaultValue(""), Browsable(false)]
		public override string DisplayText {
			// FunctionName must be set. The parser always supplies it through the constructor
			// above. Example: "Call to Function max".
			get { return "Call to Function " + FunctionName.Text; }
		}
		#endregion
	
	}
}
