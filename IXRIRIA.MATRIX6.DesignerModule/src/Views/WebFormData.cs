/*
 * Bundles a byte array with a target frame name and a header string in one mutable object, set
 * through its properties or the three-argument constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using IXRIRIA.MATRIX6.DesignerModule.Helper;
using IXRIRIA.MATRIX6.DesignerModule.Views;

namespace IXRIRIA.MATRIX6.DesignerModule.Views
{
    public class WebFormData
    {
        public byte[] PostData { get; set; }
        public string TargetFrameName { get; set; }
        public string Headers { get; set; }
        public WebFormData()
        {

        }
        public WebFormData(byte[] _postData, string _targetFrameName, string _headers)
        {
            // The array reference is kept, not copied, so later changes the caller makes to it
            // show through PostData.
            PostData = _postData;
            TargetFrameName = _targetFrameName;
            Headers = _headers;
        }

    }
}
