/*
 * InitExcel builds a ProcessChecker from Property and calls _module.ShutDown() whenever that
 * checker raises OnHostExited.
 */
using System;
using IXRIRIA.MATRIX6.DesignerModule.Interface;

namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    public partial class ExcelViewModel : BelveLiaViewModel, IDisposable
    {
        public virtual void InitExcel()
        {
            _pchecker = new Common.ProcessChecker(Property);
            _pchecker.OnHostExited += (s, e) =>
            {
                _module.ShutDown();
            };
        }

    }
}
