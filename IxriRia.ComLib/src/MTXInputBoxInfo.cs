using System;

namespace IxriRia.ComLib
{
    /// <summary>
    /// The answer of IDesignerForm.InputBox. Its members belong to the designer program, which is not in the repository;
    /// nothing here reads them.
    /// </summary>
    public class MTXInputBoxInfo
    {
    }
}
