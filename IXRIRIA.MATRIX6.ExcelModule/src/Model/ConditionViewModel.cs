namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    /// <summary>
    /// The conditions of the ADH feature (EnableFeature ADH): the base behaviour.
    /// </summary>
    public class ConditionViewModel : ConditionViewModelBase
    {
        public ConditionViewModel(AddinModule module, ExcelViewModel vm) : base(module, vm)
        {
        }
    }
}
