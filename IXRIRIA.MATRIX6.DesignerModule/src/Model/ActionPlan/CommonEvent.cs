namespace IXRIRIA.MATRIX6.DesignerModule.Model.ActionPlan
{
    /// <summary>
    /// A public parameterless constructor is kept so XML serialization can create the type.
    /// </summary>
    class CommonEvent
    {
        /// <summary>
        /// Xmlシリアライズ コンストラクタ
        /// </summary>
        public CommonEvent()
        { }
    }
}
