/*
 * Checks the main window's overlay handler from outside. One test asks it to show settings by a
 * tab name, then follows the returned task until the overlay's own close command ends it. The
 * other drives the contact support overlay only through WidgetMessages calls. Each test builds its
 * own OverlayHandlerViewModel from a fresh widget message container, a Settings subclass that
 * records the tabs requested of it, and a ContactSupportVM, with null as the last constructor
 * argument.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using WelraVik.application.ApplicationLevelUI.ViewModels;
using Tabs = WelraVik.application.Settings.Model.Tabs;
using WelraVik.application.Settings.ViewModels;
using WelraVik.application.WidgetMessageBox.ViewModels;
using WelraVik.ViewModel;
using Xunit;

namespace Tests.MainWindow
{
    /// <summary>The main window's overlays: settings on a tab, and contact support asked for over the widget messages.</summary>
    public class OverlayTests
    {
        /// <summary>
        /// Each row pairs the name an app message carries with the Tabs value it must map to;
        /// "Drives" maps to ManageDrives, so the names are not simply the enum member names.
        /// </summary>
        [Theory]
        [InlineData("OfflineFolders", Tabs.OfflineFolders)]
        [InlineData("Drives", Tabs.ManageDrives)]
        public async Task SettingsOpenOnTheTabTheAppMessageNames(string tabName, Tabs expected)
        {
            var settings = new Settings();
            var overlays = new OverlayHandlerViewModel(new WidgetMessageBoxContainerViewModel(), settings, new ContactSupportVM(null), null);

            // The task is deliberately not awaited yet: it is expected to stay pending while the
            // overlay is open and to finish only after the overlay's close command runs below.
            var shown = overlays.ShowSettingsOverlay(tabName);

            // Assert.Single fails unless exactly one tab was requested, so showing the overlay
            // must call RequestTab once and only once.
            Assert.Equal(expected, Assert.Single(settings.Requested));
            Assert.True(overlays.IsAnyOverlayVisible);
            ((SettingsOverlayViewModel)overlays.SettingsOverlayViewModel).CloseCommand.Execute(null);
            await shown;
            // After closing, the handler must drop its settings view model entirely, not merely
            // hide it.
            Assert.Null(overlays.SettingsOverlayViewModel);
            Assert.False(overlays.IsAnyOverlayVisible);
        }

        [Fact]
        public void ContactSupportOpensOnItsWidgetMessageAndClosesWithItsButton()
        {
            var contactSupport = new ContactSupportVM(null);
            var overlays = new OverlayHandlerViewModel(new WidgetMessageBoxContainerViewModel(), new Settings(), contactSupport, null);

            // An ordinary error message must leave the overlay alone; only the
            // ContactSupportDialog command message opens contact support.
            WidgetMessages.ShowWidgetErrorMessage("not for the overlay");
            Assert.False(overlays.IsContactSupportOpen);
            WidgetMessages.SendCommandMessage("ContactSupportDialog", null);
            Assert.True(overlays.IsContactSupportOpen);
            Assert.True(overlays.IsAnyOverlayVisible);

            // Closing through the contact support view model's own command must be seen by the
            // handler and reflected in IsContactSupportOpen.
            contactSupport.CloseCommand.Execute(null);
            Assert.False(overlays.IsContactSupportOpen);
        }

        private class Settings : SettingsViewModelBase
        {
            public List<Tabs> Requested { get; } = new List<Tabs>();

            public override void RequestTab(Tabs tab) => Requested.Add(tab);
        }
    }
}
