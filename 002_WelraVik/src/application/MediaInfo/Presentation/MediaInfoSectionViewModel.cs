using System.Collections.Generic;

namespace WelraVik.application.MediaInfo.Presentation;

/// <summary>A titled group of <see cref="MediaInfoItemViewModel"/> rows in the dialog.</summary>
public class MediaInfoSectionViewModel
{
    public string Header { get; }

    /// <summary>False when the section has no items, so the dialog can collapse empty groups.</summary>
    public bool IsVisible { get; }

    public IReadOnlyList<MediaInfoItemViewModel> Items { get; }

    /// <summary>
    /// Visibility is fixed at construction from the item count; the list is not observed for later
    /// changes.
    /// </summary>
    public MediaInfoSectionViewModel(string header, IReadOnlyList<MediaInfoItemViewModel> items)
    {
        // Headers are upper-cased using the current culture.
        Header = header.ToUpper();
        Items = items;
        IsVisible = items.Count > 0;
    }
}
