/*
 * Holds a user's ID, avatar location and name parts for a profile icon. Initials come from the
 * first letter of each name, uppercased; for example, "ada" and "lovelace" give "AL".
 */
using System;
using System.IO;
using System.Linq;

namespace WelraVik.application.ApplicationLevelUI.ViewModels;

public class ProfileIconViewModel
{
	public long UserID { get; }
	public Uri AvatarFileUri { get; }

	private string _mUserFirstName = "";
	private string _mUserLastName = "";

	public string UserInitials => $"{_mUserFirstName.FirstOrDefault()}{_mUserLastName.FirstOrDefault()}".ToUpper();

	public ProfileIconViewModel(long userID, Uri avatarFileUri, string userFirstName, string userLastName)
	{
		UserID = userID;
		AvatarFileUri = avatarFileUri;
		this._mUserFirstName = userFirstName;
		this._mUserLastName = userLastName;
	}

	/// <summary>
	/// Used when no named user is known; it points at a packaged placeholder image, and the ID and
	/// names keep their defaults.
	/// </summary>
	public ProfileIconViewModel()
	{
		AvatarFileUri = new Uri("pack://application:,,,/Theme;component/Resources/Images/PersonOutline.png");
	}

	/// <summary>
	/// The avatar file is used only when its URI's local path exists on disk at the time of the
	/// read.
	/// </summary>
	public bool ShouldUseAvatarFile => AvatarFileUri != null && File.Exists(AvatarFileUri.LocalPath);
}
