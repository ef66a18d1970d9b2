namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    /// <summary>
    /// Makes the condition view model the add-in uses.
    /// </summary>
    public static class ConditionViewModelFactory
    {
        public static ConditionViewModelBase GetConditionViewModel(AddinModule module, ExcelViewModel vm)
        {
            return new ConditionViewModel(module, vm);
        }
    }
}
