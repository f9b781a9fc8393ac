/*
 * Tree node with two bindable flags, IsLoading and IsExpandable, both false by default. It creates
 * its child containers as the same type, so nodes at every nested level use this class.
 */
using System.Windows;
using System.Windows.Controls;

namespace WelraVik.Controls
{
    public class TreeViewItemWithLoading : TreeViewItem
    {
        public static readonly DependencyProperty IsLoadingProperty =
            DependencyProperty.Register(
                "IsLoading", typeof(bool), typeof(TreeViewItemWithLoading), new PropertyMetadata(false));

        public static readonly DependencyProperty IsExpandableProperty =
            DependencyProperty.Register(
                "IsExpandable", typeof(bool), typeof(TreeViewItemWithLoading), new PropertyMetadata(false));

        public bool IsLoading
        {
            get => (bool)GetValue(IsLoadingProperty);
            set => SetValue(IsLoadingProperty, value);
        }

        public bool IsExpandable
        {
            get => (bool)GetValue(IsExpandableProperty);
            set => SetValue(IsExpandableProperty, value);
        }

        /// <summary>
        /// Returning this type keeps IsLoading and IsExpandable on nested children. Without this
        /// override a plain TreeViewItem would be created for them.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeViewItemWithLoading();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TreeViewItemWithLoading;
        }
    }
}
