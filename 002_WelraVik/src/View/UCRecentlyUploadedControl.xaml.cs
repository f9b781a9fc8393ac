/*
 * Code-behind for the recently uploaded list; a click on an item runs that item's OpenFileCommand.
 */
namespace WelraVik.View
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using WelraVik.ViewModel;

    public partial class UCRecentlyUploadedControl : UserControl
    {
        public UCRecentlyUploadedControl()
        {
            this.InitializeComponent();
        }

        private void OnListViewItemClicked(object sender, MouseButtonEventArgs e)
        {
            ListViewItem item = sender as ListViewItem;

            // Senders other than a ListViewItem, and items whose DataContext is not a
            // RecentlyUploadedItemVM, are ignored.
            if (item == null) return;

            RecentlyUploadedItemVM selectedItem = item.DataContext as RecentlyUploadedItemVM;

            if (selectedItem == null) return;
            
            selectedItem.OpenFileCommand.Execute(null);
        }
    }
}
