/*
 * A web page configured entirely by its constructor: the URL goes to the base class, and reference
 * id, tooltip, icons and profile are returned from stored fields. Equality compares the URL, the
 * text values and the icon keys by value, and the profile and state manager by reference.
 * GetHashCode combines the same seven values, so equal instances always get equal hash codes.
 */
using System;
using WelraVik.application.ApplicationLevelUI.Services;
using WelraVik.IPC.Commands;
using WelraVik.IPC.Queries;

namespace WelraVik.application.ApplicationLevelUI.ViewModels.Pages
{
    //  Application Level UI Anon Dynamic Page, no custom behaviour, just load it into the Navigation Target
    public class DynamicPageViewModel : WebPageViewModelBase, IEquatable<DynamicPageViewModel>
    {
        private string _mReferenceID;
        private string _mIconKey;
        private string _mSelectedIconKey;
        private string _mTooltipText;
        private ProfileViewModel _mSelectedProfile;

        public DynamicPageViewModel(IGetNavigateServicesUrlWELNOVELQuery getNavigateServicesUrlCommand,
            WebPageStateManager stateManager,
            ProfileViewModel selectedProfile,
            string referenceId, string pageUrl,
            string tooltip, string icon, string selectedIcon,
            IGetCauAvailabilityWELNOVELQuery getCauAvailabilityWELNOVELQuery)
            : base(getNavigateServicesUrlCommand, stateManager, pageUrl, getCauAvailabilityWELNOVELQuery)
        {
            _mSelectedProfile = selectedProfile;
            _mReferenceID = referenceId;
            _mTooltipText = tooltip;
            _mIconKey = icon;
            _mSelectedIconKey = selectedIcon;
        }

        public override string ReferenceID => _mReferenceID;

        public override string IconKey => _mIconKey;

        public override string SelectedIconKey => _mSelectedIconKey;

        public override string ToolTipText => _mTooltipText;

        /// <summary>
        /// Overrides the base profile with the one fixed at construction.
        /// </summary>
        public override ProfileViewModel SelectedProfile => _mSelectedProfile;

        public bool Equals(DynamicPageViewModel other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Strings are compared with ==, which is ordinal and case-sensitive. Two pages with
            // identical text but different profile or state manager instances are not equal.
            return _pageUrl == other._pageUrl &&
                ReferenceID == other.ReferenceID &&
                ToolTipText == other.ToolTipText &&
                IconKey == other.IconKey &&
                SelectedIconKey == other.SelectedIconKey &&
                ReferenceEquals(SelectedProfile, other.SelectedProfile) &&
                ReferenceEquals(_mStateManager, other._mStateManager);
        }

        /// <summary>
        /// Null or any other type yields false through the as cast.
        /// </summary>
        public override bool Equals(object obj) =>
            Equals(obj as DynamicPageViewModel);

        public override int GetHashCode() =>
            (_pageUrl, ReferenceID, ToolTipText, IconKey, SelectedIconKey, SelectedProfile, _mStateManager).GetHashCode();
    }
}
