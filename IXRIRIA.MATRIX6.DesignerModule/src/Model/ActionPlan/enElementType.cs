/*
 * Lists element kinds; None through PivotTable take 0 to 8 by position, and the Object names alias
 * Shape, Sheet and Name.
 */
namespace IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan
{

    public enum enElementType
    {
        None, Folder, Book, Sheet, Range, Shape, Name, Control, PivotTable,
        ActionPlan = 9,
        Image = 10,
        ShapeObject = Shape,
        SheetObject = Sheet,
        NameObject = Name,
    }


}
