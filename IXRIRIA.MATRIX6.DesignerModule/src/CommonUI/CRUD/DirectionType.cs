/*
 * Lists layout directions. HORIZONTAL aliases Right at 0, and INVALID is 4, just after UserInput
 * at 3.
 */
namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.CRUD
{
    public enum DirectionType
    {
        Right ,
        Bottom,
        Data,
        UserInput,
        HORIZONTAL = Right,
        INVALID = 4,
    }


}
