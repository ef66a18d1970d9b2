/*
 * Selects which button the download dialog keeps: OpenStyle (1) or SaveStyle (2).
 */
namespace IXRIRIA.MATRIX6.DesignerModule.CommonUI
{
    public enum DownloadWindowStyle
    {
        OpenStyle = 1,
        SaveStyle = 2
    }
}
