using System.Collections.Generic;
using IXRIRIA.WPF.Common.Models;

namespace IXRIRIA.WPF.Common.Interfaces
{
    /// <summary>
    /// A control whose texts come from the language dictionary (key -> UIText).
    /// </summary>
    public interface ILanguageControl
    {
        void SetLanguage(Dictionary<string, UIText> langDict);
    }
}
