namespace IxriRia.SqlAddon.Ast {
	/// <summary>
	/// Provides an interface for additional processing of <see cref="AstNode"/>s.
	/// </summary>
	public abstract class AstVisitor {
		#region Events

		#region OnPostVisited
		/// <summary>
		/// Occurs after the node has been visited.
		/// </summary>
		/// <param name="node">The node being visited.</param>
		public virtual void OnPostVisited(AstNode node) {}
		#endregion

		#region OnPreVisiting
		/// <summary>
		/// Occurs before the node is to be visited.
		/// </summary>
		/// <param name="node">The node being visited.</param>
		/// <returns><b>true</b> if the visitor functionality is applied to this node; <b>false</b> if the visitor should skip this node.</returns>
		public virtual bool OnPreVisiting(AstNode node) { return true; }
		#endregion

		#region OnVisiting
		/// <summary>
		/// Occurs while visiting an <see cref="AssignmentStatement"/> node.
		/// </summary>
		/// <param name="node">An <see cref="AssignmentStatement"/> node.</param>
		/// <return><b>true</b> if the visitor functionality is applied to this node or its child nodes; <b>false</b> if the visitor should skip this node's child nodes.</return>
		public virtual bool OnVisiting(AssignmentStatement node) { return true; }

		/// <summary>
		/// Occurs while visiting an <see cref="BinaryExpression"/> node.
		/// </summary>
		/// <param name="node">An <see cref="BinaryExpression"/> node.</param>
		/// <return><b>true</b> if the visitor functionality is applied to this node or its child nodes; <b>false</b> if the visitor should skip this node's child nodes.</return>
		public virtual bool OnVisiting(BinaryExpression node) { return true; }

		/// <summary>
		/// Occurs while visiting an <see cref="BlockStatement"/> node.
		/// </summary>
		/// <param name="node">An <see cref="BlockStatement"/> node.</param>
		/// <return><b>true</b> if the visitor functionality is applied to this node or its child nodes; <b>false</b> if the visitor should skip this node's child nodes.</return>
		public virtual bool OnVisiting(BlockStatement node) { return true; }

		/// <summary>
		/// Occurs while visiting an <see cref="CompilationUnit"/> node.
		/// </summary>
		/// <param name="node">An <see cref="CompilationUnit"/> node.</param>
		/// <return><b>true</b> if the visitor functionality is applied to this node or its child nodes; <b>false</b> if the visitor should skip this node's child nodes.</return>
		public virtual bool OnVisiting(CompilationUnit node) { return true; }

		/// <summary>
		/// Occurs while visiting an <see cref="EmptyStatement"/> node.
		/// </summary>
		/// <param name="node">An <see cref="EmptyStatement"/> node.</param>
		/// <return><b>true</b> if the visitor functionality is applied to this node or its child nodes; <b>false</b> if the visitor should skip this node's child nodes.</return>
		public virtual bool OnVisiting(EmptyStatement node) { return true; }

		/// <summary>
		/// Occurs while visiting an <see cref="FunctionAccessExpression"/> node.
		/// </summary>
		/// <param name="node">An <see cref="FunctionAccessExpression"/> node.</param>
		/// <return><b>true</b> if the visitor functionality is applied to this node or its child nodes; <b>false</b> if the visitor should skip this node's child nodes.</return>
		public virtual bool OnVisiting(FunctionAccessExpression node) { return true; }

		/// <summary>
		/// Occurs while visiting an <see cref="FunctionDeclaration"/> node.
		/// </summary>
		/// <param name="node">An <see cref="FunctionDeclaration"/> node.</param>
		/// <return><b>true</b> if the visitor functionality is applied to this node or its child nodes; <b>false</b> if the visitor should skip this node's child nodes.</return>
		public virtual bool OnVisiting(FunctionDeclaration node) { return true; }

		/// <summary>
		/// Occurs while visiting an <see cref="Identifier"/> node.
		/// </summary>
		/// <param name="node">An <see cref="Identifier"/> node.</param>
		/// <return><b>true</b> if the visitor functionality is applied to this node or its child nodes; <b>false</b> if the visitor should skip this node's child nodes.</return>
		public virtual bool OnVisiting(Identifier node) { return true; }

		/// <summary>
		/// Occurs while visiting an <see cref="NumberExpression"/> node.
		/// </summary>
		/// <param name="node">An <see cref="NumberExpression"/> node.</param>
		/// <return><b>true</b> if the visitor functionality is applied to this node or its child nodes; <b>false</b> if the visitor should skip this node's child nodes.</return>
		public virtual bool OnVisiting(NumberExpression node) { return true; }

		/// <summary>
		/// Occurs while visiting an <see cref="ParenthesizedExpression"/> node.
		/// </summary>
		/// <param name="node">An <see cref="ParenthesizedExpression"/> node.</param>
		/// <return><b>true</b> if the visitor functionality is applied to this node or its child nodes; <b>false</b> if the visitor should skip this node's child nodes.</return>
		public virtual bool OnVisiting(ParenthesizedExpression node) { return true; }

		/// <summary>
		/// Occurs while visiting an <see cref="ReturnStatement"/> node.
		/// </summary>
		/// <param name="node">An <see cref="ReturnStatement"/> node.</param>
		/// <return><b>true</b> if the visitor functionality is applied to this node or its child nodes; <b>false</b> if the visitor should skip this node's child nodes.</return>
		public virtual bool OnVisiting(ReturnStatement node) { return true; }

		/// <summary>
		/// Occurs while visiting an <see cref="SimpleName"/> node.
		/// </summary>
		/// <param name="node">An <see cref="SimpleName"/> node.</param>
		/// <return><b>true</b> if the visitor functionality is applied to this node or its child nodes; <b>false</b> if the visitor should skip this node's child nodes.</return>
		public virtual bool OnVisiting(SimpleName node) { return true; }

		/// <summary>
		/// Occurs while visiting an <see cref="VariableDeclarationStatement"/> node.
		/// </summary>
		/// <param name="node">An <see cref="VariableDeclarationStatement"/> node.</param>
		/// <return><b>true</b> if the visitor functionality is applied to this node or its child nodes; <b>false</b> if the visitor should skip this node's child nodes.</return>
		public virtual bool OnVisiting(VariableDeclarationStatement node) { return true; }

		/// <summary>
		/// Occurs after an <see cref="AssignmentStatement"/> node has been visited.
		/// </summary>
		/// <param name="node">An <see cref="AssignmentStatement"/> node.</param>
		public virtual void OnVisited(AssignmentStatement node) {}

		/// <summary>
		/// Occurs after an <see cref="BinaryExpression"/> node has been visited.
		/// </summary>
		/// <param name="node">An <see cref="BinaryExpression"/> node.</param>
		public virtual void OnVisited(BinaryExpression node) {}

		/// <summary>
		/// Occurs after an <see cref="BlockStatement"/> node has been visited.
		/// </summary>
		/// <param name="node">An <see cref="BlockStatement"/> node.</param>
		public virtual void OnVisited(BlockStatement node) {}

		/// <summary>
		/// Occurs after an <see cref="CompilationUnit"/> node has been visited.
		/// </summary>
		/// <param name="node">An <see cref="CompilationUnit"/> node.</param>
		public virtual void OnVisited(CompilationUnit node) {}

		/// <summary>
		/// Occurs after an <see cref="EmptyStatement"/> node has been visited.
		/// </summary>
		/// <param name="node">An <see cref="EmptyStatement"/> node.</param>
		public virtual void OnVisited(EmptyStatement node) {}

		/// <summary>
		/// Occurs after an <see cref="FunctionAccessExpression"/> node has been visited.
		/// </summary>
		/// <param name="node">An <see cref="FunctionAccessExpression"/> node.</param>
		public virtual void OnVisited(FunctionAccessExpression node) {}

		/// <summary>
		/// Occurs after an <see cref="FunctionDeclaration"/> node has been visited.
		/// </summary>
		/// <param name="node">An <see cref="FunctionDeclaration"/> node.</param>
		public virtual void OnVisited(FunctionDeclaration node) {}

		/// <summary>
		/// Occurs after an <see cref="Identifier"/> node has been visited.
		/// </summary>
		/// <param name="node">An <see cref="Identifier"/> node.</param>
		public virtual void OnVisited(Identifier node) {}

		/// <summary>
		/// Occurs after an <see cref="NumberExpression"/> node has been visited.
		/// </summary>
		/// <param name="node">An <see cref="NumberExpression"/> node.</param>
		public virtual void OnVisited(NumberExpression node) {}

		/// <summary>
		/// Occurs after an <see cref="ParenthesizedExpression"/> node has been visited.
		/// </summary>
		/// <param name="node">An <see cref="ParenthesizedExpression"/> node.</param>
		public virtual void OnVisited(ParenthesizedExpression node) {}

		/// <summary>
		/// Occurs after an <see cref="ReturnStatement"/> node has been visited.
		/// </summary>
		/// <param name="node">An <see cref="ReturnStatement"/> node.</param>
		public virtual void OnVisited(ReturnStatement node) {}

		/// <summary>
		/// Occurs after an <see cref="SimpleName"/> node has been visited.
		/// </summary>
		/// <param name="node">An <see cref="SimpleName"/> node.</param>
		public virtual void OnVisited(SimpleName node) {}

		/// <summary>
		/// Occurs after an <see cref="VariableDeclarationStatement"/> node has been visited.
		/// </summary>
		/// <param name="node">An <see cref="VariableDeclarationStatement"/> node.</param>
		public virtual void OnVisited(VariableDeclarationStatement node) {}

		#endregion

		#endregion
	}
}
