namespace IxriRia.SqlAddon.Ast {
	using System.Collections;
	using ActiproSoftware.SyntaxEditor;

	/// <summary>
	/// Represents a code file.
	/// </summary>
	public class CompilationUnit : AstNode, ICompilationUnit {

		/// <summary>
		/// Identifies the context ID of function entries.
		/// </summary>
		public const byte FunctionContextID = 5;

		/// <summary>
		/// Stores the context ID for nodes in this language (starting after AstNode's context).
		/// </summary>
		protected const byte CompilationUnitContextIDBase = (byte)6;

		/// <summary>
		/// Accepts a visitor that traverses this node.
		/// </summary>
		/// <param name="visitor">The visitor to accept.</param>
		protected override void AcceptCore(AstVisitor visitor) {
			// Children are walked only when OnVisiting returns true, letting a visitor prune this
			// subtree.
			if (visitor.OnVisiting(this)) {
				if (this.ChildNodeCount > 0)
					this.AcceptChildren(visitor, this.ChildNodes);
			}
			// OnVisited runs even when the children were skipped, so visitors can rely on paired
			// calls.
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets the <see cref="CompilationUnit.Functions"/> collection.
		/// </summary>
		/// <value>An <see cref="IAstNodeList"/> object.</value>
		public IAstNodeList Functions { get { return new AstNodeListWrapper(this, FunctionContextID); } }

		/// <summary>
		/// Gets the type of this node as a <see cref="SimpleNodeType"/> enumeration value.
		/// </summary>
		public override SimpleNodeType NodeType { get { return SimpleNodeType.CompilationUnit; } }

		/// <summary>
		/// Held as given with no checks; null is allowed.
		/// </summary>
		private string sourceKey;
		/// <summary>
		/// Gets or sets the physical source key for the compilation unit.
		/// </summary>
		/// <value>A source key.</value>
		public string SourceKey {
			get { return sourceKey; }
			set { sourceKey = value; }
		}

		/// <summary>
		/// Returning true for every node makes outlining descend the whole tree.
		/// </summary>
		bool ICompilationUnit.ShouldVisitChildNodesForOutlining(IAstNode node) {
			return true;
		}

		/// <summary>
		/// The parser passed in is left unchanged here, so outlining is driven by the nodes alone.
		/// </summary>
		void ICompilationUnit.UpdateOutliningParser(CollapsibleNodeOutliningParser outliningParser) {}

		/// <summary>
		/// Only stored here; whatever runs the parse sets it.
		/// </summary>
		private bool hasLanguageTransitions;
		/// <summary>
		/// Gets whether the parse has occurred in multiple language contexts.
		/// </summary>
		/// <value><.c>true</.c> if the parse has occurred in multiple language contexts; otherwise, <.c>false</.c>.</value>
		public bool HasLanguageTransitions {
			get { return hasLanguageTransitions; }
			set { hasLanguageTransitions = value; }
		}

		/// <summary>
		/// Left null until SyntaxErrors is first read, so a file that parses without errors never
		/// allocates the list.
		/// </summary>
		private ArrayList syntaxErrors;
		/// <summary>
		/// Gets whether the parse resulted in any collected errors.
		/// </summary>
		/// <value><.c>true</.c> if the parse resulted in any collected errors; otherwise, <.c>false</.c>.</value>
		public bool HasErrors { get { return ((syntaxErrors != null) && (syntaxErrors.Count > 0)); } }

		/// <summary>
		/// Gets whether normal context information can be collected on this node.
		/// </summary>
		/// <value><.c>true</.c> if normal context information can be collected on the node; otherwise, <.c>false</.c>.</value>
		public override bool IsLanguageRoot { get { return true; } }
		/// <summary>
		/// Gets the collection of syntax errors found in parsing this document.
		/// </summary>
		public IList SyntaxErrors {
			// Reading this property creates the list, so use HasErrors to test for errors without
			// allocating it.
			get {
				if (syntaxErrors == null)
					syntaxErrors = new ArrayList();
				return syntaxErrors;
			}
		}

		/// <summary>
		/// Initializes a new instance of <see cref="CompilationUnit"/>.
		/// </summary>
		public CompilationUnit() {}
		/// <summary>
		/// Initializes a new instance of <see cref="CompilationUnit"/>.
		/// </summary>
		/// <param name="textRange">A <see cref="TextRange"/> indicating the offset and length of the node.</param>
		public CompilationUnit(TextRange textRange) : base(textRange) { }
	}
}
