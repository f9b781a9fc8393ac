/*
 * Builds the list of page view models for a user ID and a profile view model. Also exposes a
 * DataChanged event that carries FLUIStructureChangedEventArgs.
 */
using WelraVik.application.ApplicationLevelUI.ViewModels;
using WelraVik.application.ApplicationLevelUI.ViewModels.Pages;
using WelraVik.application.CysavikActions.Services;
using WelraVik.IPC.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WelraVik.application.ApplicationLevelUI.Queries
{
	public interface IGetDynamicPagesQuery
	{
		event System.EventHandler<FLUIStructureChangedEventArgs> DataChanged;
		Task<List<IApplicationLevelUIPageViewModel>> Get(long userID, ProfileViewModel profileViewModel);
	}
}
