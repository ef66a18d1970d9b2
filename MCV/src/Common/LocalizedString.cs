namespace MCV.Common
{
    /// <summary>
    /// Property descriptions shown in the property grid.
    /// </summary>
    public static class LocalizedString
    {
        public const string ModelDescription_BorderStyle_Color = "Color of the control's border.";
    }
}
