using System.Windows.Controls;

namespace WelraVik.View
{
  /// <summary>
  /// Interaction logic for UCPickDomainControl.xaml
  /// </summary>
  public partial class UCPickDomainControl : UserControl
  {
    public UCPickDomainControl()
    {
      // This loads the XAML. Named elements are null until it runs.
      InitializeComponent();
    }
  }
}
