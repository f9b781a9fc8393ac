/*
 * Size-limit dialogs for collaboration. An abstract base turns a KB limit into a rounded MB label,
 * and six concrete variants cover start, join and rejoin, each either plain or from a context
 * menu. Every variant shows the same too-big header and builds its own confirm command. The two
 * start variants close with true, and the four join and rejoin variants close with false. The join
 * variants put the given full name and email into the message, while the context-menu variants
 * label the button Close.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using Common;
using WelraVik.Properties;

namespace WelraVik.application.CollaborationMode.ViewModels.Limitations.FileTooBigLimit
{
    public abstract class FileTooBigLimitCollaborationDialogViewModel : LimitCollaborationDialogViewModel
    {   
        /// <summary>
        /// A ready-to-format label such as "20 MB", with a space, unlike the "20MB" form used by
        /// the error dialog.
        /// </summary>
        protected readonly string _mLimit;

        protected FileTooBigLimitCollaborationDialogViewModel(string documentName, string documentPath, int limitInKB, string processName) 
            : base(documentName, documentPath, processName)
        {
            // Math.Round rounds halves to even, so 2560 KB gives 2 MB, 3584 KB gives 4 MB, and
            // anything up to 512 KB gives 0 MB.
            int limitInMB = ConvertToMB(limitInKB);
            _mLimit = $"{limitInMB} MB";
        }

        private int ConvertToMB(int valueInKb)
        {
            return (int)Math.Round(valueInKb / 1024.0);
        }
    }

    /// <summary>
    /// Join variant: the message takes the full name, the email and the limit, in that order, and
    /// confirm closes with false.
    /// </summary>
    public class JoinFileTooBigLimitCollaborationDialogViewModel : FileTooBigLimitCollaborationDialogViewModel
    {
        public override string ConfirmButtonText => Resources.CollabJoinDialogWOYOButton_Text;

        private readonly string _mFullName;
        private readonly string _mEmail;

        public JoinFileTooBigLimitCollaborationDialogViewModel(string documentName, 
            string documentPath, string fullName, string email, int limitInKB, string processName) : base(documentName, documentPath, limitInKB, processName)
        {
            // ConfirmCommand is a get-only override, so this constructor is the only place it can
            // be set; the base provides no command.
            ConfirmCommand = new RelayCommand(_ => true, _ => RequestClose(false));
            _mFullName = fullName;
            _mEmail = email;
        }

        public override string Header => Resources.CollabLimitFileIsTooBigTitle_Text;

        public override string Message => string.Format(Resources.CollabLimitFileIsTooBigJoinMessage_Text, _mFullName, _mEmail, _mLimit);

        public override ICommand ConfirmCommand { get; }
    }

    /// <summary>
    /// Same message and result as the join variant, but the button reads Close.
    /// </summary>
    public class JoinFromContextMenuFileTooBigLimitCollaborationDialogViewModel : FileTooBigLimitCollaborationDialogViewModel
    {
        public override string ConfirmButtonText => Resources.Close_Text;

        private readonly string _mFullName;
        private readonly string _mEmail;

        public JoinFromContextMenuFileTooBigLimitCollaborationDialogViewModel(string documentName,
            string documentPath, string fullName, string email, int limitInKB, string processName) : base(documentName, documentPath, limitInKB, processName)
        {
            ConfirmCommand = new RelayCommand(_ => true, _ => RequestClose(false));
            _mFullName = fullName;
            _mEmail = email;
        }

        public override string Header => Resources.CollabLimitFileIsTooBigTitle_Text;

        public override string Message => string.Format(Resources.CollabLimitFileIsTooBigJoinMessage_Text, _mFullName, _mEmail, _mLimit);

        public override ICommand ConfirmCommand { get; }
    }

    /// <summary>
    /// Rejoin variant: the message carries only the limit, and confirm closes with false.
    /// </summary>
    public class RejoinFileTooBigLimitCollaborationDialogViewModel : FileTooBigLimitCollaborationDialogViewModel
    {
        public override string ConfirmButtonText => Resources.CollabJoinDialogWOYOButton_Text;

        public RejoinFileTooBigLimitCollaborationDialogViewModel(string documentName, string documentPath, int limitInKB, string processName) : base(documentName, documentPath, limitInKB, processName)
        {
            ConfirmCommand = new RelayCommand(_ => true, _ => RequestClose(false));
        }

        public override string Header => Resources.CollabLimitFileIsTooBigTitle_Text;

        public override string Message => string.Format(Resources.CollabLimitFileTooBigRejoinMessage_Text, _mLimit);

        public override ICommand ConfirmCommand { get; }
    }

    /// <summary>
    /// Same as the rejoin variant, but the button reads Close.
    /// </summary>
    public class RejoinFromContextMenuFileTooBigLimitCollaborationDialogViewModel : FileTooBigLimitCollaborationDialogViewModel
    {
        public override string ConfirmButtonText => Resources.Close_Text;

        public RejoinFromContextMenuFileTooBigLimitCollaborationDialogViewModel(string documentName, string documentPath, int limitInKB, string processName) : base(documentName, documentPath, limitInKB, processName)
        {
            ConfirmCommand = new RelayCommand(_ => true, _ => RequestClose(false));
        }

        public override string Header => Resources.CollabLimitFileIsTooBigTitle_Text;

        public override string Message => string.Format(Resources.CollabLimitFileTooBigRejoinMessage_Text, _mLimit);

        public override ICommand ConfirmCommand { get; }
    }

    /// <summary>
    /// Closes with true, like the plain start variant, but the button reads Close.
    /// </summary>
    public class StartFromContextMenuFileTooBigLimitCollaborationDialogViewModel : FileTooBigLimitCollaborationDialogViewModel
    {
        public override string ConfirmButtonText => Resources.Close_Text;

        public StartFromContextMenuFileTooBigLimitCollaborationDialogViewModel(string documentName, string documentPath, int limitInKB, string processName) : base(documentName, documentPath, limitInKB, processName)
        {
            ConfirmCommand = new RelayCommand(_ => true, _ => RequestClose(true));
        }

        public override string Header => Resources.CollabLimitFileIsTooBigTitle_Text;

        public override string Message => string.Format(Resources.CollabLimitFileIsTooBigStartMessage_Text, _mLimit);

        public override ICommand ConfirmCommand { get; }
    }

    /// <summary>
    /// Start variant: the only one that pairs the start button text with a true result.
    /// </summary>
    public class StartFileTooBigLimitCollaborationDialogViewModel : FileTooBigLimitCollaborationDialogViewModel
    {
        public override string ConfirmButtonText => Resources.CollabStartDialogWOYOButton_Text;

        public StartFileTooBigLimitCollaborationDialogViewModel(string documentName, string documentPath, int limitInKB, string processName) : base(documentName, documentPath, limitInKB, processName)
        {
            ConfirmCommand = new RelayCommand(_ => true, _ => RequestClose(true));
        }

        public override string Header => Resources.CollabLimitFileIsTooBigTitle_Text;

        public override string Message => string.Format(Resources.CollabLimitFileIsTooBigStartMessage_Text, _mLimit);

        public override ICommand ConfirmCommand { get; }
    }

}
