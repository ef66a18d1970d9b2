namespace iCanvasBrowser.Controls.Tab
{
    /// <summary>
    /// A node of the Favorites tree: the Favorites folder itself, a sub folder, or a .url link.
    /// </summary>
    public enum enFavoriteURLType
    {
        Root,
        Folder,
        Link
    }
}
