using System;

namespace IXRIRIA.MATRIX6.DesignerModule.Views
{
    /// <summary>A page of the new-report wizard.</summary>
    public interface IWizardPage : IDisposable
    {
    }
}
