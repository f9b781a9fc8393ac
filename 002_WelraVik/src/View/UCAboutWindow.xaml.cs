/*
 * Builds the about window around a UCAboutVM, creating one when none is passed, and loads its data
 * before making it the DataContext.
 */
using WelraVik.ViewModel;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace WelraVik.View
{
  /// <summary>
  /// Interaction logic for UCAboutWindow.xaml
  /// </summary>
  public partial class UCAboutWindow : Window
  {
    private UCAboutVM _mVm = null;

    public UCAboutWindow()
    {
      InitUCAboutWindow();
    }
    public UCAboutWindow(object vmObject)
    {
      InitUCAboutWindow(vmObject);
    }

    private void InitUCAboutWindow(object vmObject = null)
    {
      InitializeComponent();

      // Anything that is not a UCAboutVM, including null, falls back to a new instance.
      _mVm = vmObject as UCAboutVM;
      if (_mVm == null)
        _mVm = new UCAboutVM();

      _mVm.InitData();
      DataContext = _mVm;
    }
  }

  class UCAboutDesignVM : UCAboutVM
  {
    public UCAboutDesignVM() : base()
    {
    }

    /// <summary>
    /// Replaces loading with an immediately completed no-op.
    /// </summary>
    public override async void InitData()
    {
      await Task.Delay(TimeSpan.Zero);
    }
  }
}
