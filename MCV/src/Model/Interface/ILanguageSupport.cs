namespace MCV.Model
{
    /// <summary>
    /// A control whose caption is taken from the language table by LanguageCode.
    /// </summary>
    public interface ILanguageSupport
    {
        string LanguageCode { get; set; }

        string LanguageText { set; }
    }
}
