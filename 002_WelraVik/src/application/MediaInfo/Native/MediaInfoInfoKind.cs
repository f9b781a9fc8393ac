/*
 * Explicit values 0 to 7 keep the numbering fixed; the handle's Get takes one to choose the
 * returned facet.
 */
namespace WelraVik.application.MediaInfo.Native
{
    public enum MediaInfoInfoKind
    {
        Name = 0,
        Text = 1,
        Measure = 2,
        Options = 3,
        NameText = 4,
        MeasureText = 5,
        Info = 6,
        HowTo = 7
    }
}
