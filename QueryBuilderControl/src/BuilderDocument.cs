/*
 * Declares the query builder's diagram document, which adds nothing to DiagramDocument.
 */
using QueryBuilder.Diagram.Core;

namespace QueryBuilderControl
{
    public class BuilderDocument : DiagramDocument
    {
        public BuilderDocument()
        {
        }
    }
}
