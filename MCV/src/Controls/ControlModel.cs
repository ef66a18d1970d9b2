namespace MCV.Controls
{
    /// <summary>
    /// One row of the multi-control window: an optional label, the kind of control (its menu
    /// text), its items (comma-separated, for radio buttons and check boxes) and its variable.
    /// </summary>
    public class ControlModel
    {
        public string Label { get; set; }

        public string Control { get; set; }

        public string Item { get; set; }

        public string VariableName { get; set; }
    }
}
