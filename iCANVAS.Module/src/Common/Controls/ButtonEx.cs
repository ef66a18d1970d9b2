using System.Windows.Controls;

namespace iCANVAS.Module.Common.Controls
{
    /// <summary>
    /// The designer's dialog button (its login window's LOG IN and CLOSE).
    /// </summary>
    public class ButtonEx : Button
    {
    }
}
