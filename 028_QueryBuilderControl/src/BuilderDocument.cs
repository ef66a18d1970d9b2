/*
 * Declares a DiagramDocument subclass that adds nothing; its constructor only calls the base.
 */
using QueryBuilder.Diagram.Core;
using QueryBuilder.Diagram.Info;
using ActiproSoftware.SyntaxEditor;

namespace QueryBuilderControl
{
    public class BuilderDocument : DiagramDocument
    {
        public BuilderDocument()
            : base()
        {
        }
    }
}
