/*
 * Numbers root folder kinds 0 to 5. RootFolder, BookMarkFolder and CataLogFolder are aliases
 * sharing the values 4, 2 and 3.
 */
namespace IXRIRIA.MATRIX6.DesignerModule.Helper.WebSocket
{
    public enum RootFolderType
    {
        MyFolder = 0, ShareFolder = 1, BookMark = 2,
        Catagory = 3,
        Default = 4,
        FavFolder = 5,
        RootFolder = Default,
        BookMarkFolder = BookMark,
        CataLogFolder = Catagory
    }
}
