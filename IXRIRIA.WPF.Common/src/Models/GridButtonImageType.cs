namespace IXRIRIA.WPF.Common.Models
{
    /// <summary>
    /// The state a connection row's favourite button shows (FavoritelImageConverter picks its icon).
    /// </summary>
    public static class GridButtonImageType
    {
        public const string Normal = "Normal";
        public const string Favorite = "Favorite";
        public const string Delete = "Delete";
    }
}
