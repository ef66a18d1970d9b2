namespace MCV.Controls.UserControls
{
    /// <summary>
    /// A saved user condition in the condition drop-down: its title, its code on the server and
    /// the condition values (the JSON that Document.setUserCondition takes).
    /// </summary>
    public class ConditionDropDownModel
    {
        public ConditionDropDownModel(string title)
        {
            Title = title;
        }

        public string Title { get; set; }

        public string Code { get; set; }

        public string FilterInfo { get; set; }

        public bool IsSelected { get; set; }
    }
}
