using System.IO;

using WelraVik.application.CysavikActions.Actions;
using WelraVik.application.CysavikActions.Model;
using WelraVik.application.CysavikActions.ViewModels;
using WelraVik.IPC.Models;
using WelraVik.Properties;

namespace WelraVik.application.CysavikActions.CustomRenderers;

public class SelectionInfoHeaderViewModel : CysavikActionViewModelBase
{
	public string Title { get; }
	public string FileNames { get; }

	public SelectionInfoHeaderViewModel(string title, string fileNames)
	{
		Title = title;
		FileNames = fileNames;
	}
}

/// <summary>
/// Header renderer registered under "selection-info"; its argument and engine are not used.
/// </summary>
public class SelectionInfoCustomRenderer : IFileLevelUICustomRenderer
{
	/// <summary>
	/// The renderer name.
	/// </summary>
	public const string RendererName = "selection-info";

	/// <summary>
	/// Gets the renderer name.
	/// </summary>
	public string Name => RendererName;

	/// <summary>
	/// Builds the header ViewModel showing the name of the selected item or the number of selected items.
	/// </summary>
	public CysavikActionViewModelBase Build(string argument, IFileLevelUIContextObject context,
		FileLevelUILangEngine engine)
	{
		var args = context.InvocationArgs.Items;

		string title = Resources.CysavikActionsHeader_Title;
		// One item shows its file name and any other count, including zero, uses the
		// multiple-items format, e.g. 3 selected gives the format filled with 3.
		string fileNames = args?.Count == 1
			? Path.GetFileName(args[0].Path)
			: string.Format(Resources.CysavikActionsHeader_MultipleItems_Format, args?.Count ?? 0);

		return new SelectionInfoHeaderViewModel(title, fileNames);
	}
}
