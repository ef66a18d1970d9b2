using System;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using IXRIRIA.ZENRELIO.Core;
using IXRIRIA.MATRIX6.ExcelModule.Controls;
using IXRIRIA.ZENRELIO.Core.BaseObject;
using IXRIRIA.ZENRELIO.Core.Data;
using IXRIRIA.ZENRELIO.Core.Util;
using IXRIRIA.MATRIX6.DesignerModule.Data.DataSource;
using IXRIRIA.MATRIX6.Core.Lang;
using IXRIRIA.MATRIX6.ExcelModule.Utils;
using Range = Microsoft.Office.Interop.Excel.Range;
using IXRIRIA.MATRIX6.ExcelModule.Win.ParamConvert.Model;
using Workbook = Microsoft.Office.Interop.Excel.Workbook;
using IXRIRIA.MATRIX6.DesignerModule.Controls.CrossDimension;
using IXRIRIA.MATRIX6.ExcelModule.Command;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Windows;
using IXRIRIA.MATRIX6.ExcelModule.Win.FilterWizard;
using IXRIRIA.MATRIX6.ExcelModule.Win;
using IXRIRIA.MATRIX6.ExcelModule.Win.LogWindow;



namespace IXRIRIA.MATRIX6.ExcelModule.Model
{
    public partial class BookViewModel
    {
    }
}
