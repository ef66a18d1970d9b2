namespace IxriRia.ComLib
{
    /// <summary>
    /// Provide Database image list index.
    /// </summary>
    public enum DataBaseImg
    {
        /// <summary>
        /// Each value is used as an image list index, so it must follow the image order.
        /// </summary>
        Database = 0,
        Schema = 1,
        FolderOpen = 2,
        FolderClose = 3,
        FolderSearch = 4,
        Table = 5,
        Synom = 6,
        View = 7,
        KeyField = 8
    }
}
