namespace IXRIRIA.MATRIX6.ExcelModule
{
    /// <summary>
    /// Workbook helper of the module, made at add-in initialisation.
    /// </summary>
    public class BookHelper
    {
        private readonly AddinModule _module;

        public BookHelper(AddinModule module)
        {
            _module = module;
        }
    }
}
