using System.Windows;

// Generic.xaml (Themes/Generic.xaml) in this assembly holds the default styles of the custom controls.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
