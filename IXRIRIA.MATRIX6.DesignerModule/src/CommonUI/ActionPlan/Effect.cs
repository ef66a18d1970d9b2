/*
 * Lists three effect choices, Toggle, Hide and NotHide, numbered 0 to 2.
 */
namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI.ActionPlan
{
    public enum Effect
    {
        Toggle,
        Hide,
        NotHide
    }
}
