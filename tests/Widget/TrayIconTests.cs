/*
 * Checks the tray icon URL that TrayIconsFacade builds from the eight state flags, where the more
 * specific states outrank the general ones.
 */
using WelraVik.application.TrayIcons;
using WelraVik.application.TrayIcons.DTOs;
using Xunit;

namespace Tests.Widget
{
    /// <summary>The tray icon chosen from Core's state, the most specific state first.</summary>
    public class TrayIconTests
    {
        /// <summary>
        /// The rows show the ranking: offline overrides everything, even with every flag true. A
        /// disabled sync beats both a bad network and syncing. A bad network while syncing gives
        /// poorconnection_sync. An available update, skips and syncing combine into one file name.
        /// When not started, the network flag alone picks offline or online.
        /// </summary>
        [Theory]
        // started, network, syncDisabled, offline, syncing, upgrade, skips, badNetwork
        [InlineData(false, false, false, false, false, false, false, false, "_win_offline.ico")]
        [InlineData(false, true, false, false, false, false, false, false, "_win_online.ico")]
        [InlineData(true, true, true, true, true, true, true, true, "_win_offline.ico")]
        [InlineData(true, true, true, false, true, false, false, true, "_win_sync_disabled.ico")]
        [InlineData(true, true, false, false, true, false, false, true, "_win_poorconnection_sync.ico")]
        [InlineData(true, true, false, false, false, false, false, true, "_win_poorconnectivity.ico")]
        [InlineData(true, true, false, false, true, false, false, false, "_win_online_sync.ico")]
        [InlineData(true, true, false, false, false, false, true, false, "_win_online_skipped.ico")]
        [InlineData(true, true, false, false, false, false, false, false, "_win_online.ico")]
        [InlineData(true, true, false, false, false, true, false, false, "_win_online_update_available.ico")]
        [InlineData(true, true, false, false, false, true, true, false, "_win_online_update_available+skipped.ico")]
        [InlineData(true, true, false, false, true, true, false, false, "_win_online_updateavailable+sync.ico")]
        [InlineData(true, true, false, false, true, true, false, true, "_win_poorconnection_updateavailable+sync.ico")]
        public void TheMostSpecificStateChoosesTheIcon(bool started, bool network, bool syncDisabled, bool offline,
            bool syncing, bool upgrade, bool skips, bool badNetwork, string icon)
        {
            var url = new TrayIconsFacade().GetTrayIconUrl(new TrayIconsDTO(started, network, syncDisabled, offline, syncing, upgrade, skips, badNetwork));

            // Only the fixed prefix and the file name are checked.
            Assert.StartsWith("pack://application:,,,/Theme;component/Resources/Images/TrayIcons/Static/", url);
            Assert.EndsWith("/" + icon, url);
        }
    }
}
