/*
 * Explicit values 0 to 6 name the stream category passed to the handle's Get.
 */
namespace WelraVik.application.MediaInfo.Native
{
    public enum MediaInfoStreamKind
    {
        General = 0,
        Video = 1,
        Audio = 2,
        Text = 3,
        Other = 4,
        Image = 5,
        Menu = 6
    }
}
