namespace IXRIRIA.WPF.Common.Models
{
    /// <summary>
    /// Default sizes of the result grid's rows and cells.
    /// </summary>
    public static class ResultGridVeiwSizeModel
    {
        public const double BASE_HEIGHT = 22.0;
        public const double BASE_FONTSIZE = 12.0;
        public const double BASE_MIN_WIDTH = 60.0;
    }
}
