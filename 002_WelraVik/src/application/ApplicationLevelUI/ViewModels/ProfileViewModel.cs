/*
 * Describes one signed-in account and its drives, and picks a representative drive to supply the
 * user type and avatar details. Equality and hashing use the username, both domains and the drive
 * sequence in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelraVik.IPC.Models;
using WelraVik.Utils;

namespace WelraVik.application.ApplicationLevelUI.ViewModels;

public class ProfileViewModel : IEquatable<ProfileViewModel>
{
	private string _mUserType;

	public string Username { get; }
	public string Domain { get; }
	public string ActualCysavikDomain { get; }
	public List<Drive> Drives { get; }
	public bool HasConnectedDrives => Drives?.Any(o => o.Mounted) == true;
	/// <summary>
	/// Compared without regard to case, so "ADMIN" counts as admin here while the display switch
	/// below shows it as "Admin".
	/// </summary>
	public bool IsAdmin => string.Equals(_mUserType, "admin", StringComparison.OrdinalIgnoreCase);

	public string UserTypeDisplayString
	{
		get
		{
			// The switch matches case-sensitively, so only the exact lowercase values get the
			// fixed labels.
			switch (_mUserType)
			{
				case "admin":
					return "Administrator";
				case "power":
					return "Power User";
				case "standard":
					return "Standard User";
				default:
					// Unknown types are shown in title case, for example "guest" becomes "Guest";
					// a user type that was never set gives an empty string.
					return System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase((_mUserType ?? string.Empty).ToLower());
			}
		}
	}

	public ProfileIconViewModel ProfileIconViewModel { get; }

	public ProfileViewModel(string username, string domain, string actualCysavikDomain, List<Drive> drives)
	{
		Username = username;
		Domain = domain;
		ActualCysavikDomain = actualCysavikDomain;
		Drives = drives;

		// Preference order: a drive with a first name, then an authenticated drive, then a mounted
		// drive, then any drive. An empty list gives null.
		var drive = drives.FirstOrDefault(d => !string.IsNullOrEmpty(d.UserFirstName)) ?? drives.FirstOrDefault(d => d.Authenticated) ?? drives.FirstOrDefault(d => d.Mounted) ?? drives.FirstOrDefault();
		if (drive == null)
		{
			// With no drive, the user type stays unset, so IsAdmin is false and the display string
			// is empty.
			ProfileIconViewModel = new ProfileIconViewModel();
			return;
		}

		_mUserType = drive.UserType;

		if (string.IsNullOrEmpty(drive.UserFirstName))
		{
			ProfileIconViewModel = new ProfileIconViewModel();
		}
		else
		{
			// The avatar path is built from the settings directory plus the username and domain,
			// for example Avatars\Avatar_user_domain.bin.
			ProfileIconViewModel = new ProfileIconViewModel(drive.UserID, new Uri(SettingsHelper.SettingsDirectory + "\\Avatars\\Avatar_" + Username + "_" + ActualCysavikDomain + ".bin"), drive.UserFirstName, drive.UserLastName);
		}
	}

	public override string ToString()
	{
		return "Username: " + Username + ", Domain: " + Domain;
	}

	public override bool Equals(object obj)
	{
		return obj is ProfileViewModel model && Equals(model);
	}

	public bool Equals(ProfileViewModel other)
	{
		// Drives must match element by element in the same order, using each Drive's own Equals.
		return Username == other.Username && Domain == other.Domain && ActualCysavikDomain == other.ActualCysavikDomain && Drives.SequenceEqual(other.Drives);
	}

	public override int GetHashCode()
	{
		// Hashes the same fields in the same order as Equals; the multiplications overflow and
		// wrap in the default unchecked context.
		var hashCode = -700547598;

		hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Username);
		hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Domain);
		hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(ActualCysavikDomain);

		foreach (Drive drive in Drives)
			hashCode = hashCode * -1521134295 + drive.GetHashCode();

		return hashCode;
	}
}
