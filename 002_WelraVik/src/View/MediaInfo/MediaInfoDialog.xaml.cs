/*
 * Hosts a window that shows media metadata from a MediaInfoDialogViewModel and closes itself when
 * the view model raises CloseRequested. It picks a light or dark colour dictionary from the system
 * theme at construction, and again whenever Windows reports a General user-preference change. The
 * handlers are kept in fields so OnClosed can detach them from the static SystemEvents and from
 * the view model. Once its handle exists, it centres itself on the working area of the monitor
 * under the mouse, and it takes the main window as owner when that window is loaded.
 */
using System;
using System.Windows.Input;
using System.Windows;
using System.Windows.Media;
using WelraVik.application.MediaInfo;
using WelraVik.application.MediaInfo.Presentation;
using Microsoft.Win32;

namespace WelraVik.View.MediaInfo
{
    /// <summary>
    /// A custom WPF-UI styled fluent dialog for displaying Cysavik Media Info results.
    /// </summary>
    public partial class MediaInfoDialog : Wpf.Ui.Controls.FluentWindow
    {
        private MediaInfoDialogViewModel _viewModel;
        private EventHandler _closeRequestedHandler;
        private UserPreferenceChangedEventHandler _userPreferenceHandler;

        /// <summary>
        /// Convenience overload that builds the view model from the metadata and file name, with
        /// null as its third argument.
        /// </summary>
        public MediaInfoDialog(WelraVik.application.MediaInfo.MediaMetadataInfo info, string fileName)
            : this(new MediaInfoDialogViewModel(info, fileName, null))
        {
        }

        public MediaInfoDialog(MediaInfoDialogViewModel vm)
        {
            InitializeComponent();

            _viewModel = vm;
            DataContext = vm;

            // Kept in a field so OnClosed can unsubscribe the same delegate instance.
            _closeRequestedHandler = (_, __) => Close();
            vm.CloseRequested += _closeRequestedHandler;

            _userPreferenceHandler = OnUserPreferenceChanged;
            SystemEvents.UserPreferenceChanged += _userPreferenceHandler;

            ApplyTheme();

            TrySetOwnerToMainWindow();

            // Centring waits for SourceInitialized because the PresentationSource and its device
            // transform exist only after the window handle is created.
            SourceInitialized += (_, __) => CenterOnFocusedScreen();
        }

        private void CenterOnFocusedScreen()
        {
            // Calculate available working area of the monitor under mouse pointer
            System.Drawing.Rectangle physicalArea = System.Windows.Forms.Screen.FromPoint(System.Windows.Forms.Control.MousePosition).WorkingArea;

            // Transform physical coordinates to WPF device-independent pixels (DIP)
            var transform = PresentationSource.FromVisual(this)?.CompositionTarget?.TransformFromDevice
                            ?? Matrix.Identity;

            // At 150% scaling, TransformFromDevice divides by 1.5, so a 1920-pixel-wide area
            // becomes 1280 DIPs; with Width 600, Left = 0 + (1280 - 600) / 2 = 340.
            Point topLeft = transform.Transform(new Point(physicalArea.Left, physicalArea.Top));
            Point bottomRight = transform.Transform(new Point(physicalArea.Right, physicalArea.Bottom));

            double width = bottomRight.X - topLeft.X;
            double height = bottomRight.Y - topLeft.Y;

            // Center window in the working area
            Left = topLeft.X + (width - Width) / 2;
            Top = topLeft.Y + (height - Height) / 2;
        }

        private void TrySetOwnerToMainWindow()
        {
            // Fluent dialogs usually work best parented to a visible main window.
            var mainWindow = Application.Current?.MainWindow;
            // The dialog stays unowned when there is no main window, the main window is this
            // dialog, or it is not loaded yet.
            if (mainWindow != null && !ReferenceEquals(mainWindow, this) && mainWindow.IsLoaded)
            {
                Owner = mainWindow;
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            // SystemEvents is static, so leaving the handler attached would keep this window alive
            // and call ApplyTheme after close.
            SystemEvents.UserPreferenceChanged -= _userPreferenceHandler;
            _userPreferenceHandler = null;

            if (_viewModel != null && _closeRequestedHandler != null)
            {
                _viewModel.CloseRequested -= _closeRequestedHandler;
            }

            _closeRequestedHandler = null;
            _viewModel = null;
            DataContext = null;

            base.OnClosed(e);
        }

        private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void OnUserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            if (e.Category == UserPreferenceCategory.General)
            {
                // SystemEvents can raise the event off the UI thread, so resource changes are
                // marshalled through the Dispatcher.
                Dispatcher.Invoke(ApplyTheme);
            }
        }

        private void ApplyTheme()
        {
            string dictionaryName = Utils.RegHelper.IsLightTheme() ? "colors.xaml" : "colors.dark.xaml";
            var dictionaryUri = new Uri(
                $"pack://application:,,,/Resources/ResourceDictionaries/MediaInfo/{dictionaryName}",
                UriKind.Absolute);

            // Swap the existing colors dictionary (if any) with the correct one
            var mergedDictionaries = Resources.MergedDictionaries;
            // Matching on the path fragment finds whichever colours dictionary was merged before,
            // so repeated calls swap light and dark instead of stacking them.
            var existing = System.Linq.Enumerable.FirstOrDefault(mergedDictionaries,
                d => d.Source != null && d.Source.OriginalString.Contains("/MediaInfo/colors"));

            if (existing != null)
            {
                mergedDictionaries.Remove(existing);
            }

            mergedDictionaries.Add(new ResourceDictionary { Source = dictionaryUri });
        }
    }
}
