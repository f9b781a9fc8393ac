/*
 * Design-time view model for the file-in-upload error dialog. It passes a sample drive ID, long
 * remote and local paths and a new query to the base, then shows a failed upload stopped partway.
 */
using WelraVik.application.CollaborationMode.Models;
using WelraVik.application.CollaborationMode.ViewModels.CollaborationErrors;
using WelraVik.IPC.Queries;

namespace WelraVik.View.CollaborationMode.CollaborationErrors.DesignData;

public class FileInUploadCollaborationErrorDesignDataViewModel : FileInUploadCollaborationErrorDialogViewModel
{
    public FileInUploadCollaborationErrorDesignDataViewModel() : base("driveID",
        "/Shared/HB/My Documents/Desktop App/Q4-2023/Very very vey very very very long path/somemoresomemore/somemore/somemore/Product Roadmap H1 2025 long long long long long long name.pptx",
        "Z:\\\\Desktop App\\\\Q4-2023\\\\Product Roadmap H1 2025 long long long long long long name.pptx",
        new GetCollabDetailsForFileWELNOVELQuery())
    {
        IsIndeterminate = false;
        // PercentComplete is a fraction rather than a percent: 60 / 100 gives 0.6.
        PercentComplete = 60.0 / 100.0;
        FileSize = 400000;
        // 400000 * 0.6 = 240000 bytes, so the byte count matches the progress fraction.
        UploadedBytes = (long)(FileSize * PercentComplete);
        IsFailed = true;
    }
}
