/*
 * Code-behind for the home view, relaying UI events to the UCHomeVM taken from the DataContext. It
 * mirrors the onboarding popup's visibility into the view model's ShowOnboardingPopups. When the
 * view model asks for search box focus while the box is hidden, an atomic flag holds the request
 * until the box next becomes visible. Item clicks, scrolling to the bottom of the results, drive
 * changes and search box focus are forwarded as commands or method calls.
 */
namespace WelraVik.View
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using WelraVik.Utils;
    using WelraVik.ViewModel;

    /// <summary>
    /// Interaction logic for UCHomeControl.xaml
    /// </summary>
    public partial class UCHomeControl : UserControl
    {
        #region Fields

        /// <summary>
        /// Null until a UCHomeVM arrives as DataContext, so every handler checks it or uses ?.
        /// before touching it.
        /// </summary>
        private UCHomeVM _mVm;

        /// <summary>
        /// True while a focus request is waiting for the search box to become visible.
        /// </summary>
        private readonly AtomicBoolean _mSetFocusToHomeSearchTextBox = new AtomicBoolean(false);

        #endregion

        #region Constructor

        public UCHomeControl()
        {
            UCHomeVM.SetQueryTextFocus += this.SetQueryTextFocus;
            this.InitializeComponent();
            // A DataContext that is not a UCHomeVM leaves the previously stored view model in
            // place.
            this.DataContextChanged += (sender, args) =>
            {
                if (this.DataContext is UCHomeVM vm)
                {
                    this._mVm = vm;
                }
            };

            this.HomeSearchTextBox.IsVisibleChanged += this.OnHomeSearchTextBoxOnIsVisibleChanged;
            this.OnboardingPopup.Loaded += this.OnOnboardingPopupLoaded;
            this.OnboardingPopup.IsVisibleChanged += this.OnOnboardingPopupVisibleChanged;
        }

        #endregion

        #region Popup visibility

        private void OnOnboardingPopupVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this._mVm == null)
            {
                return;
            }

            // Changes raised before the popup loads are skipped; OnOnboardingPopupLoaded reports
            // the initial visible state instead.
            if (!this.OnboardingPopup.IsLoaded)
            {
                return;
            }

            this._mVm.ShowOnboardingPopups = (bool)e.NewValue;
        }

        private void OnOnboardingPopupLoaded(object sender, RoutedEventArgs e)
        {
            if (this._mVm == null)
            {
                return;
            }

            if (!this.OnboardingPopup.IsVisible)
            {
                return;
            }

            this._mVm.ShowOnboardingPopups = true;
        }

        #endregion

        #region Focus query text box

        private void OnHomeSearchTextBoxOnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)e.NewValue)
            {
                return;
            }

            // Focus is given only when SetQueryTextFocus left a pending request, and the flag is
            // reset so that one request gives one focus.
            if (!this._mSetFocusToHomeSearchTextBox.TrueToFalse())
            {
                return;
            }

            Keyboard.Focus(this.HomeSearchTextBox);
        }

        private void SetQueryTextFocus()
        {
            // Any exception raised while focusing or setting the flag is swallowed.
            try
            {
                if (this.HomeSearchTextBox.IsVisible)
                {
                    Keyboard.Focus(this.HomeSearchTextBox);
                }
                else
                {
                    this._mSetFocusToHomeSearchTextBox.FalseToTrue();
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        #endregion

        #region Handling GUI events

        private void OnListViewItemClicked(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is ListViewItem item))
            {
                return;
            }

            if (!(item.DataContext is SearchResultItemVM selectedItem))
            {
                return;
            }

            selectedItem.OpenFileCommand.Execute(null);
        }

        private void OnSearchResultListBoxScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // With extent 1000 and viewport 400 the bottom offset is 600, so an offset within 0.01
            // of 600 loads the next page; requiring offset > 0 keeps a list that never scrolls
            // from paging.
            if (e.OriginalSource is ScrollViewer && e.VerticalOffset > 0 &&
                Math.Abs(e.VerticalOffset - (e.ExtentHeight - e.ViewportHeight)) < 0.01)
                this._mVm?.NextPageCommand.Execute(null);
        }

        private void OnSearchDriveSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SearchDriveItemVm drive = null;
            // The drive passed on is the first removed item, the previous selection, or null when
            // nothing was removed.
            if (e?.RemovedItems != null && e.RemovedItems.Count > 0)
            {
                drive = e.RemovedItems[0] as SearchDriveItemVm;
            }

            this._mVm?.OnSelectedDriveChanged(drive);
        }

        private void OnHomeSearchTextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            // Preconditions are checked before the result panel is shown.
            this._mVm?.CheckSearchPreconditions();
            this._mVm?.SetShowQueryResultPanel();
        }

        #endregion
    }
}
