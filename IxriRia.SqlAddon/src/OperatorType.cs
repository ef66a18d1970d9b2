/*
 * Binary operators the semantic parser records in each BinaryExpression it builds.
 */
namespace IxriRia.SqlAddon {
    public enum OperatorType {
        None,
        Addition,
        Subtraction,
        Multiplication,
        Division,
        Equality,
        Inequality
    };
}
