namespace WelraVik.application.Home.ViewModels.SearchResults
{
    /// <summary>
    /// Immutable data for the tooltip of a search result: its name and who last changed it.
    /// </summary>
    public class SearchResultItemToolTipViewModel
    {
        public SearchResultItemToolTipViewModel(string name, string ownerName)
        {
            Name = name;
            OwnerName = ownerName;
        }

        public string Name { get; }

        public string OwnerName { get; }
    }
}
