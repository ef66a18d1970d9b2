/*
 * Builds a tree node labelled with a field's Description, picks its image from the field's
 * DataType, and keeps the field on the node.
 */
using System;
using System.Windows.Forms;
using QueryBuilder.Diagram.Info;

namespace QueryBuilder.Diagram.Core
{
    class FieldNode : TreeNode
    {
        public FieldNode(TableFieldInfo field)
            : base(field.Description)
        {
            // Data types outside these cases keep the TreeNode's default image index.
            switch (field.DataType)
            {
                case enDataType.Number:
                    ImageIndex = SelectedImageIndex = 4;
                    break;
                case enDataType.Double:
                    ImageIndex = SelectedImageIndex = 3;
                    break;
                case enDataType.String:
                // String, Enum and Date share one image slot.
                case enDataType.Enum:
                case enDataType.Date:
                    ImageIndex = SelectedImageIndex = 2;
                    break;
            }
            this.Field = field;
        }

        public QueryBuilder.Diagram.Info.TableFieldInfo Field
        {
            get;
            set;
        }
    }
}
