using Common;
using WelraVik.Properties;
using FluentResults;
using NLog;
using System;
using System.Collections.Generic;
using System.Security.Policy;
using System.Windows.Input;
using Common.Dialog;
using WelraVik.application.Callouts.ViewModels;
using WelraVik.application.CollaborationMode.ViewModels.Callouts;

namespace WelraVik.application.CollaborationMode.ViewModels
{
    /// <summary>
    /// Integration shown as a selectable editor button. A size limit passed in turns it into a
    /// disabled entry whose LimitMessage explains why.
    /// </summary>
    public class IntegrationViewModel : IntegrationViewModelBase
    {
        public IntegrationViewModel(string integrationId,
            string applicationId,
            string applicationName,
            string editorName,
            Url iconUrl,
            int? limitInKB)
        {
            // The integration id is checked with IsNullOrWhiteSpace, so blanks are rejected too;
            // the other two ids only reject null or empty.
            if (string.IsNullOrWhiteSpace(integrationId))
                throw new ArgumentException($"'{nameof(integrationId)}' cannot be null or empty.", nameof(integrationId));
            if (string.IsNullOrEmpty(applicationId))
                throw new ArgumentException($"'{nameof(applicationId)}' cannot be null or empty.", nameof(applicationId));
            if (string.IsNullOrEmpty(applicationName))
                throw new ArgumentException($"'{nameof(applicationName)}' cannot be null or empty.", nameof(applicationName));
            // An empty editor name is accepted; only null is rejected.
            if (editorName == null)
                throw new ArgumentNullException(nameof(editorName));

            IntegrationId = integrationId;
            ApplicationId = applicationId;
            ApplicationName = applicationName;
            EditorName = editorName;
            IconUrl = iconUrl ?? throw new ArgumentNullException(nameof(iconUrl));

            // With no limit, LimitMessage stays null, so the item stays selectable.
            if (limitInKB.HasValue)
            {
                LimitMessage = string.Format(Resources.CollabLimitFileIsTooBigStartJoinIntegrationTooltip_Text, $"{this.ConvertToMB(limitInKB.Value)} MB");

            }

            Text = $"Co-edit in {this.EditorName}";



        }



        /// <summary>
        /// Rounds to the nearest whole MB instead of truncating: 1536 KB gives 1.5, which rounds to
        /// 2; 512 KB gives 0.5, which rounds to 0 under banker's rounding.
        /// </summary>
        private int ConvertToMB(int valueInKb)
        {
            return (int)Math.Round((valueInKb / 1024d));
        }

        /// <summary>
        /// The base setter is bypassed, so selectability is derived only from LimitMessage; any
        /// message, whether from the size limit or the mismatch check, disables the item.
        /// </summary>
        public override bool IsSelectable => string.IsNullOrEmpty(LimitMessage);
    }

    public class JoinIntegrationViewModel : IntegrationViewModel
    {
        public JoinIntegrationViewModel(string integrationId,
            string applicationId,
            string applicationName,
            string editorName,
            Url iconUrl,
            int? limitInKB,
            string currentlyUsedMismatchingIntegration) :
            base(integrationId, applicationId, applicationName, editorName, iconUrl, limitInKB)
        {
            // This runs after the base constructor, so a mismatch message replaces any size-limit
            // message set there.
            if (!string.IsNullOrEmpty(currentlyUsedMismatchingIntegration))
            {
                LimitMessage = string.Format(Resources.CollabLimitStartedInMismatchingIntegrationMessage_Text, currentlyUsedMismatchingIntegration, editorName);
            }
        }
    }

    public class StartIntegrationViewModel : IntegrationViewModel
    {
        public StartIntegrationViewModel(string integrationId,
            string applicationId,
            string applicationName,
            string editorName,
            Url iconUrl,
            int? limitInKB) :
            base(integrationId, applicationId, applicationName, editorName, iconUrl, limitInKB)
        { }
    }

    /// <summary>
    /// Common shape bound by the dialog list. Every property is virtual so derived items can
    /// compute values instead of storing them.
    /// </summary>
    public abstract class IntegrationViewModelBase
    {
        /// <summary>
        /// Returns the icon url of the overridden integration.
        /// </summary>
        public virtual Url IconUrl { get; protected set; }

        /// <summary>
        /// Returns the text of the button as follows: "Co-edit in {placeholder = application name}."
        /// </summary>
        public virtual string Text { get; protected set; }

        /// <summary>
        /// Returns the id of the integration.
        /// </summary>
        public virtual string IntegrationId { get; protected set; }

        /// <summary>
        /// Returns the id of the application.
        /// </summary>
        public virtual string ApplicationId { get; protected set; }

        /// <summary>
        /// Returns the name of the application.
        /// </summary>
        public virtual string ApplicationName { get; protected set; }

        /// <summary>
        /// Returns the name of editor of the application.
        /// </summary>
        public virtual string EditorName { get; protected set; }

        /// <summary>
        /// Returns false if the logic should not allow to be clicked.
        /// </summary>
        public virtual bool IsSelectable { get; protected set; }

        /// <summary>
        /// This is publicly settable, unlike the other properties, and the derived constructors
        /// write it after the base one runs.
        /// </summary>
        public virtual string LimitMessage { get; set; }
    }

    /// <summary>
    /// Dialog used when the drive has a default editor. The user closes it either by working alone
    /// (false) or by co-editing in the default editor (true).
    /// </summary>
    public abstract class CollaborationDialogViewModel : IDialogRequestClose
    {
        public event EventHandler<DialogCloseRequestedEventArgs> CloseRequested;

        protected CollaborationDialogViewModel(string documentName, string documentPath, string localApplicationName, string applicationName, string processName, bool userCanOverwritePolicy, bool isCollabProviderFlow, bool showCollabProviderCallout)
        {
            DocumentName = documentName;
            DocumentPath = documentPath;
            LocalApplicationName = localApplicationName;
            ApplicationName = applicationName;
            ProcessName = processName;
            UserCanOverwritePolicy = userCanOverwritePolicy;
            IsCollabProviderFlow = isCollabProviderFlow;
            ShowCollabProviderCallout = showCollabProviderCallout;
        }

        public string DocumentName { get; }

        public string DocumentPath { get; }

        /// <summary>
        /// The desktop application the document is open in; the saved setting applies to it.
        /// </summary>
        public string LocalApplicationName { get; }

        /// <summary>
        /// The default editor the document is co-edited in.
        /// </summary>
        public string ApplicationName { get; }

        public string ProcessName { get; }

        public bool UserCanOverwritePolicy { get; }

        /// <summary>
        /// The document was not opened from an Office window, so the dialog is centred on the screen.
        /// </summary>
        public bool IsCollabProviderFlow { get; }

        public bool ShowCollabProviderCallout { get; }

        public CalloutViewModelBase CollabProviderCallout { get; } = new MakeSureCysavikIsSourceCalloutViewModel();

        public ICommand WorkOnYourOwnCommand => new RelayCommand(o => true, o => CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(false)));

        public ICommand CoEditCommand => new RelayCommand(o => true, o => CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(true)));

        /// <summary>
        /// Set by the checkbox binding; the view model only holds the value.
        /// </summary>
        public bool ShouldSaveSetting { get; set; }

        public string SaveSettingText => string.Format(Resources.CollabDialogSettings_Checkbox, this.LocalApplicationName);

        public string CoEditButtonText => string.Format(Resources.CollabJoinDialogCoEditButton_Text, this.ApplicationName);

        public abstract string Message { get; }

        public abstract string CancelButtonText { get; }

        public abstract string Header { get; }
    }

    /// <summary>
    /// Provides a view model corresponding to the collaboration dialog for the case when the app has not collaborated on the document, yet.
    /// </summary>
    public class StartCollaborationDialogViewModel : CollaborationDialogViewModel
    {
        /// <summary>
        /// Creates a new instance of this view model.
        /// </summary>
        /// <param name="documentName">The name of the document to be opened.</param>
        /// <param name="documentPath">The relative path of the document in Webdrive.</param>
        /// <param name="applicationName">The name of the application in which to open the document.</param>
        /// <param name="processName">The name of the process of the owning application. Needed to compute the relevant image for the icon.</param>
        public StartCollaborationDialogViewModel(string documentName, string documentPath, string localApplicationName, string applicationName, string processName, bool userCanOverwritePolicy, bool isCollabProviderFlow, bool showCollabProviderCallout)
            : base(documentName, documentPath, localApplicationName, applicationName, processName, userCanOverwritePolicy, isCollabProviderFlow, showCollabProviderCallout)
        {
        }

        public override string Message => Resources.CollabStartDialogMessage_Text;
        public override string CancelButtonText => Resources.CollabStartDialogWOYOButton_Text;
        public override string Header => Resources.CollabStartDialogHeader_Text;
    }

    /// <summary>
    /// Provides a view model corresponding to the collaboration dialog for the case when the app has collaborated on the document, before.
    /// </summary>
    public class JoinCollaborationDialogViewModel : CollaborationDialogViewModel
    {
        /// <summary>
        /// Full name and email are not validated; a null value is formatted as an empty string in
        /// the message.
        /// </summary>
        public JoinCollaborationDialogViewModel(string documentName, string documentPath, string localApplicationName, string fullName, string email, string applicationName, string processName, bool userCanOverwritePolicy, bool isCollabProviderFlow, bool showCollabProviderCallout)
            : base(documentName, documentPath, localApplicationName, applicationName, processName, userCanOverwritePolicy, isCollabProviderFlow, showCollabProviderCallout)
        {
            _mFullName = fullName;
            _mEmail = email;
        }

        protected readonly string _mFullName;
        protected readonly string _mEmail;

        /// <summary>
        /// The message is formatted on every read, with the full name and email filling format
        /// slots 0 and 1 of the resource.
        /// </summary>
        public override string Message => string.Format(Resources.CollabJoinDialogMessage_Text, _mFullName, _mEmail);
        public override string CancelButtonText => Resources.CollabJoinDialogWOYOButton_Text;
        public override string Header => Resources.CollabJoinDialogHeader_Text;
    }

    /// <summary>
    /// Provides a view model corresponding to the collaboration dialog for the case when the app has collaborated on the document, before.
    /// </summary>
    public class RejoinCollaborationDialogViewModel : CollaborationDialogViewModel
    {
        /// <summary>
        /// The parameter order differs from the sibling classes: applicationName is passed in the
        /// base's localApplicationName slot and defaultApplicationName in its applicationName slot.
        /// </summary>
        public RejoinCollaborationDialogViewModel(string documentName, string documentPath, string applicationName, string defaultApplicationName, string processName, bool userCanOverwritePolicy, bool isCollabProviderFlow, bool showCollabProviderCallout)
            : base(documentName, documentPath, applicationName, defaultApplicationName, processName, userCanOverwritePolicy, isCollabProviderFlow, showCollabProviderCallout)
        {
        }

        public override string Message => Resources.CollabRejoinDialogMessage_Text;
        public override string CancelButtonText => Resources.CollabJoinDialogWOYOButton_Text;
        public override string Header => Resources.CollabRejoinDialogHeader_Text;
    }

    #region Without Default Application 

    /// <summary>
    /// Dialog used when no default editor is set. The user closes it either by working alone
    /// (false) or by picking an integration to co-edit in (true), and SelectedIntegration is set
    /// only in the second case.
    /// </summary>
    public abstract class CollaborationWithoutDefaultAppDialogViewModel : IDialogRequestClose
    {
        /// <summary>
        /// Window request close event handler. To be used if the view model is to be presented inside a dialog.
        /// </summary>
        public event EventHandler<DialogCloseRequestedEventArgs> CloseRequested;

        /// <summary>
        /// Name, path, local application and process names must be non-empty. The integrations
        /// collection must not be null, but it may be empty.
        /// </summary>
        public CollaborationWithoutDefaultAppDialogViewModel(string documentName, string documentPath, string localApplicationName, string processName, IReadOnlyCollection<IntegrationViewModelBase> integrations, bool userCanOverwritePolicy)
        {
            if (string.IsNullOrEmpty(documentName))
                throw new ArgumentException($"'{nameof(documentName)}' cannot be null or empty.", nameof(documentName));
            if (string.IsNullOrEmpty(documentPath))
                throw new ArgumentException($"'{nameof(documentPath)}' cannot be null or empty.", nameof(documentPath));
            if (string.IsNullOrEmpty(localApplicationName))
                throw new ArgumentException($"'{nameof(localApplicationName)}' cannot be null or empty.", nameof(localApplicationName));
            if (string.IsNullOrEmpty(processName))
                throw new ArgumentException($"'{nameof(processName)}' cannot be null or empty.", nameof(processName));

            DocumentName = documentName;
            DocumentPath = documentPath;

            LocalApplicationName = localApplicationName;
            ProcessName = processName;
            // The collection is stored by reference; it is not copied.
            Integrations = integrations ?? throw new ArgumentNullException(nameof(integrations));

            UserCanOverwritePolicy = userCanOverwritePolicy;
        }



        public string DocumentName { get; }

        public string DocumentPath { get; }

        public ICommand WorkOnYourOwnCommand
        {
            get
            {
                return new RelayCommand(
                   o => true, // Command always enabled on this view.
                   o => WorkOnYourOwn());
            }
        }

        private void WorkOnYourOwn()
        {
            // A false result means work alone; SelectedIntegration stays unset.
            CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(false));
        }

        public ICommand CoEditCommand
        {
            get
            {
                return new RelayCommand(
                   o => true, // Command always enabled on this view.
                   o => CoEdit(o));
            }
        }

        private void CoEdit(object parameters)
        {
            // The command parameter must be the clicked integration. Any other parameter,
            // including null, leaves the dialog open and raises nothing.
            if (parameters is IntegrationViewModelBase integrationViewModelBase)
            {
                // The selection is set before the close is raised, so a handler reading
                // SelectedIntegration on close sees the choice.
                this.SelectedIntegration = integrationViewModelBase;
                CloseRequested?.Invoke(this, new DialogCloseRequestedEventArgs(true));
            }
        }

        public bool UserCanOverwritePolicy { get; }

        /// <summary>
        /// Set by the checkbox binding; the view model only holds the value.
        /// </summary>
        public bool ShouldSaveSetting { get; set; }

        public string SaveSettingText => string.Format(Resources.CollabDialogSettings_Checkbox, this.LocalApplicationName);

        public string LocalApplicationName { get; }

        /// <summary>
        /// Text to show on the button for starting co-editing.
        /// </summary>
        public string CoEditButtonText => string.Format(Resources.CollabJoinDialogCoEditButton_Text, this.LocalApplicationName);

        /// <summary>
        /// Message text for the dialog. To be overriden by derived classes because the message depends on whether the document has been co-edited in the app or not.
        /// </summary>
        public abstract string Message { get; }

        /// <summary>
        /// Cancel button text.
        /// </summary>
        public abstract string CancelButtonText { get; }

        /// <summary>
        /// The header of the dialog.
        /// </summary>
        public abstract string Header { get; }

        public string ProcessName { get; }

        /// <summary>
        /// Gets the integrations available to use.
        /// </summary>
        public IReadOnlyCollection<IntegrationViewModelBase> Integrations { get; }

        public IntegrationViewModelBase SelectedIntegration { get; set; }
    }

    /// <summary>
    /// Provides a view model corresponding to the collaboration dialog for the case when the app has not collaborated on the document, yet.
    /// </summary>
    public class StartCollaborationWithoutDefaultAppDialogViewModel : CollaborationWithoutDefaultAppDialogViewModel
    {
        public StartCollaborationWithoutDefaultAppDialogViewModel(string documentName, string documentPath, string localApplicationName, string processName, IReadOnlyCollection<IntegrationViewModelBase> integrations, bool userCanOverwritePolicy)
            : base(documentName, documentPath, localApplicationName, processName, integrations, userCanOverwritePolicy)
        {
        }

        public override string Message => Resources.CollabStartDialogMessage_Text;
        public override string CancelButtonText => Resources.CollabStartDialogWOYOButton_Text;
        public override string Header => Resources.CollabStartDialogHeader_Text;
    }

    /// <summary>
    /// Provides a view model corresponding to the collaboration dialog for the case when the app has collaborated on the document, before.
    /// </summary>
    public class JoinCollaborationWithoutDefaultAppDialogViewModel : CollaborationWithoutDefaultAppDialogViewModel
    {
        public JoinCollaborationWithoutDefaultAppDialogViewModel(string documentName, string documentPath, string localApplicationName, string fullName, string email, string processName, IReadOnlyCollection<IntegrationViewModelBase> integrations, bool userCanOverwritePolicy)
            : base(documentName, documentPath, localApplicationName, processName, integrations, userCanOverwritePolicy)
        {
            _mFullName = fullName;
            _mEmail = email;
        }

        protected readonly string _mFullName;
        protected readonly string _mEmail;

        public override string Message => string.Format(Resources.CollabJoinDialogMessage_Text, _mFullName, _mEmail);
        public override string CancelButtonText => Resources.CollabJoinDialogWOYOButton_Text;
        public override string Header => Resources.CollabJoinDialogHeader_Text;
    }

    /// <summary>
    /// Provides a view model corresponding to the collaboration dialog for the case when the app has collaborated on the document, before.
    /// </summary>
    public class RejoinCollaborationWithoutDefaultAppDialogViewModel : CollaborationWithoutDefaultAppDialogViewModel
    {
        public RejoinCollaborationWithoutDefaultAppDialogViewModel(string documentName, string documentPath, string localApplicationName, string processName, IReadOnlyCollection<IntegrationViewModelBase> integrations, bool userCanOverwritePolicy)
            : base(documentName, documentPath, localApplicationName, processName, integrations, userCanOverwritePolicy)
        {
        }

        public override string Message => Resources.CollabRejoinDialogMessage_Text;
        public override string CancelButtonText => Resources.CollabJoinDialogWOYOButton_Text;
        public override string Header => Resources.CollabRejoinDialogHeader_Text;
    }

    #endregion
}
