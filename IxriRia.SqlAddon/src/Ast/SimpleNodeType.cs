/*
 * Lists one value per syntax tree node kind; each node class shown returns its own value from its
 * NodeType property override.
 */
namespace IxriRia.SqlAddon.Ast {
    public enum SimpleNodeType {
        AssignmentStatement,
        BinaryExpression,
        BlockStatement,
        CompilationUnit,
        EmptyStatement,
        FunctionAccessExpression,
        FunctionDeclaration,
        Identifier,
        NumberExpression,
        ParenthesizedExpression,
        ReturnStatement,
        SimpleName,
        VariableDeclarationStatement
    };
}
