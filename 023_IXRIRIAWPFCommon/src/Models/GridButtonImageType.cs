namespace IXRIRIA.WPF.Common.Models
{
    /// <summary>
    /// The image a connection row's favourite button shows (the cell's value is the image's URI).
    /// </summary>
    public static class GridButtonImageType
    {
        public const string Normal = "pack://application:,,,/IXRIRIA.WPF.Common;component/Icons/favorite_normal_16.png";
        public const string Favorite = "pack://application:,,,/IXRIRIA.WPF.Common;component/Icons/favorite_16.png";
        public const string Delete = "pack://application:,,,/IXRIRIA.WPF.Common;component/Icons/favorite_delete_16.png";
    }
}
