/*
 * Internal model contract that adds a settable menu header text to IModel, visible only inside
 * this assembly.
 */
#region using directives

using System;
using System.Windows;
using IXRIRIA.WPF.Common.Interfaces;

#endregion

namespace IXRIRIA.WPF.QueryEditor.Interfaces
{
    internal interface IMenuModel : IModel
    {
        #region Properties

        String MenuHeaderText { get; set; }
        #endregion

    }
}
