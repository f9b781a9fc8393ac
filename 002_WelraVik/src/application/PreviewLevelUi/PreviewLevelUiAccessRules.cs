namespace WelraVik.application.PreviewLevelUi
{
	internal static class PreviewLevelUiAccessRules
	{
		/// <summary>
		/// Local startup mode, by default, takes priority over cloud mode.
		/// Cloud mode applies only when local mode is unset.
		/// </summary>
		public static PreviewLevelUiAccess Resolve(PreviewLevelUiAccess? localMode, string cloudMode)
		{
			// A set local mode, Disabled included, wins over the cloud value.
			return localMode ?? FromMode(cloudMode);
		}

		/// <summary>
		/// Matching ignores case; null, empty or unknown values give Disabled.
		/// </summary>
		public static PreviewLevelUiAccess FromMode(string cloudMode)
		{
			if (string.Equals(cloudMode, "ENABLED", System.StringComparison.OrdinalIgnoreCase))
			{
				return PreviewLevelUiAccess.Enabled;
			}

			if (string.Equals(cloudMode, "EXTENDED", System.StringComparison.OrdinalIgnoreCase))
			{
				return PreviewLevelUiAccess.Extended;
			}

			return PreviewLevelUiAccess.Disabled;
		}

		/// <summary>
		/// Enabled allows only Quick View and Ai, Extended every mode, and any other value none.
		/// </summary>
		public static bool Allows(this PreviewLevelUiAccess access, PreviewLevelUiMode mode)
		{
			switch (access)
			{
				case PreviewLevelUiAccess.Enabled:
					return mode == PreviewLevelUiMode.Preview || mode == PreviewLevelUiMode.Ai;
				case PreviewLevelUiAccess.Extended:
					return true;
				default:
					return false;
			}
		}
	}
}
