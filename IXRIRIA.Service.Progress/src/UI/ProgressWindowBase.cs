/*
 * Defines an internal class with no members beyond an empty constructor.
 */
using System;

using System.Windows;
using System.Windows.Interop;


namespace IXRIRIA.Service.Progress.UI
{
    class ProgressWindowBase
    {
        public ProgressWindowBase()
        {
        }
    }
}
