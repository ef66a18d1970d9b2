namespace IXRIRIA.MATRIX6.DesignerModule.Helper
{
    /// <summary>
    /// The local file dialogs' shared state: the folder the user chose last (the next dialog starts there).
    /// </summary>
    public static class MATLocalFileDialog
    {
        public static string LastSearchPath { get; set; }
    }
}
