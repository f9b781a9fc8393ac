/*
 * Overlay view model whose texts and link are read from resources once, in the constructor. Its
 * three commands record a Result. Close sends CloseRequested with false and Action sends it with
 * true. Learn more opens a browser at LearnMoreURL without closing, so its result can later be
 * overwritten by Close or Action.
 */
using Common;
using Common.Dialog;
using WelraVik.Utils;
using System;
using System.Windows.Input;
using WelraVik.Properties;

namespace WelraVik.application.ApplicationLevelUI.ViewModels
{
    public class SCDAUpgradeOverlayViewModel : IOverlayViewModel
    {
        public SCDAUpgradeOverlayViewModel()
        {
            Title = Resources.SCDAUpgradeOverlay_Title;
            MessageHeading = Resources.SCDAUpgradeOverlay_Heading;
            Message = Resources.SCDAUpgradeOverlay_Message;
            LearnMoreText = Resources.SCDAUpgradeOverlay_LearnMoreText;
            ActionText = Resources.SCDAUpgradeOverlay_ActionText;
            LearnMoreURL = Resources.SCDAUpgradeOverlay_LearnMoreURL;
        }

        public string Title { get; }
        public string MessageHeading { get; }
        public string Message { get; }
        public string LearnMoreText { get; }
        public string ActionText { get; }
        public string LearnMoreURL { get; }

        /// <summary>
        /// Holds the default ScdaOverlayResult value until a command runs; the last command run
        /// wins.
        /// </summary>
        public ScdaOverlayResult Result { get; private set; }
        public ICommand CloseCommand
        {
            get
            {
                return new RelayCommand(
                    (_) => true,
                    o =>
                    {
                        Result = ScdaOverlayResult.Dismissed;
                        CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(false));
                    });
            }
        }

        public ICommand LearnMoreCommand
        {
            get
            {
                return new RelayCommand(
                    (_) => true,
                    o =>
                    {
                        // Opens the browser before recording the result and raises no
                        // CloseRequested, so the overlay stays open.
                        ProcessUtils.StartBrowserProcess(LearnMoreURL);
                        Result = ScdaOverlayResult.LearnMoreClicked;
                    }
                );
            }
        }

        public event EventHandler<DialogCloseRequestedEventArgs>? CloseRequested;

        public ICommand ActionCommand
        {
            get
            {
                return new RelayCommand(
                    (_) => true,
                    o =>
                    {
                        Result = ScdaOverlayResult.ActionClicked;
                        CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(true));
                    }
                );
            }
        }
    }
}
