/*
 * A WinForms DataGridView preset with a white background, light grey grid lines and no row
 * headers.
 */
using System.Windows.Forms;
using System.Drawing;
namespace MCV.Controls
{
    public class DataGridViewEx : DataGridView
    {
        public DataGridViewEx()
        {
            this.BackgroundColor = Color.White;
            this.GridColor = Color.LightGray;
            this.RowHeadersVisible = false;
        }
    }
}
