/*
 * Design-time callout view model that only sets Message.
 */
namespace WelraVik.View.Callouts.DesignData;

public class CalloutDesignDataViewModel : application.Callouts.ViewModels.CalloutViewModelBase
{
    public CalloutDesignDataViewModel()
    {
        // A long message shows in the designer how the callout wraps and sizes its text.
        Message =
            @"Lorem ipsum dolor sit amet, consectetur adipiscing elit. Vivamus velit nulla, efficitur vitae accumsan vitae, placerat vitae felis. Ut vestibulum nisi at interdum euismod. Maecenas sagittis arcu vel nunc lobortis, at maximus tortor scelerisque. Duis ullamcorper tincidunt accumsan. Donec vitae elit et est finibus malesuada. Aliquam eu ligula tristique, fringilla.";
    }
}
