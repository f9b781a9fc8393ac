namespace WelraVik.application.MediaInfo.Presentation;

/// <summary>A simple label/value row in the Media Info dialog.</summary>
public class MediaInfoItemViewModel
{
    public string Label { get; }
    public string Value { get; }

    /// <summary>When true the value uses tabular figures (numeric columns align vertically). Used for bitrate, dimensions, etc.</summary>
    public bool UseTabularFigures { get; }

    /// <summary>
    /// Tabular figures default off; numeric rows pass true explicitly.
    /// </summary>
    public MediaInfoItemViewModel(string label, string value, bool useTabularFigures = false)
    {
        Label = label;
        Value = value;
        UseTabularFigures = useTabularFigures;
    }
}
