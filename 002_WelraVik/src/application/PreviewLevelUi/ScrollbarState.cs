namespace WelraVik.application.PreviewLevelUi
{
	/// <summary>
	/// Which scroll bars an Explorer file view shows inside the panel's dock region.
	/// </summary>
	internal struct ScrollbarState
	{
		public bool Vertical;
		public bool Horizontal;
	}
}
