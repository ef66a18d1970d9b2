/*
 * A WPF window whose constructor only loads its markup-defined content.
 */
namespace IXRIRIA.MATRIX6.ExcelModule.UI.EASEL
{
  using System.Windows;

  public partial class EmptyPane : Window
  {
    public EmptyPane()
    {
      // Without this call the window shows none of its markup.
      InitializeComponent();
    }
  }
}
