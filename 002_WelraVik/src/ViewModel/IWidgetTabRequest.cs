/*
 * Lets callers request one of two widget tabs, Home or Settings.
 */
namespace WelraVik.ViewModel
{
    public enum Tabs
    {
        Home,
        Settings, 
    }
    public interface IWidgetTabRequest
    {
        void RequestTab(Tabs tab);
    }
}
