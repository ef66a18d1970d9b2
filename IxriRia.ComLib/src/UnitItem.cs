namespace IxriRia.ComLib
{
    /// <summary>
    /// Unit Information
    /// </summary>
    public struct UnitItem
    {
        /// <summary>
        /// A struct, so each string field is null until it is assigned.
        /// </summary>
        public string code;   // User, Department code
        public string Name;//User, Department name
        public string Description;// User, Department ( kor )
    } // End of Struct
}
