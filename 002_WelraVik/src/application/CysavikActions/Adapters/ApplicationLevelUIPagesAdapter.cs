/*
 * Turns a parsed menu structure into page view models for the application-level UI.
 * ToApplicationLevelUIPageViewModels loads the structure's translations into the inherited engine
 * and builds a context object asynchronously. It then walks every section that passes
 * IsSectionAvailable and converts each item with ToApplicationLevelUIPageViewModel, dropping items
 * that come back null. Every item expression is evaluated against that engine state, so the
 * per-item method relies on Translations and ContextObject having been set first. Only items whose
 * action is a browser action with a non-empty URL become DynamicPageViewModel pages.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using WelraVik.application.ApplicationLevelUI.Services;
using WelraVik.application.ApplicationLevelUI.ViewModels;
using WelraVik.application.ApplicationLevelUI.ViewModels.Pages;
using WelraVik.application.CysavikActions.Actions;
using WelraVik.application.CysavikActions.Factories;
using WelraVik.application.CysavikActions.Model;
using WelraVik.IPC.Commands;
using WelraVik.IPC.Queries;

namespace WelraVik.application.CysavikActions.Adapters
{
  public class ApplicationLevelUIPagesAdapter : FileLevelUIAdapter
  {
    /// <summary>
    /// The CAU availability query goes both to the base constructor and into a field that is handed
    /// to every page created here.
    /// </summary>
    public ApplicationLevelUIPagesAdapter(FileLevelUILangEngine langEngine,
      ALUIPagesContextObjectFactory contextFactory,
      WebPageStateManager stateManager,
      IGetNavigateServicesUrlWELNOVELQuery getNavigateServicesUrlCommand,
      IGetCauAvailabilityWELNOVELQuery getCAUAvailabilityWELNOVELQuery) : 
        base(langEngine, getCAUAvailabilityWELNOVELQuery, null, null, null)
    {
      _mContextFactory = contextFactory;
      _mStateManager = stateManager;
      _mGetNavigateServicesUrlCommand = getNavigateServicesUrlCommand;
      _mGetCauAvailabilityCommand = getCAUAvailabilityWELNOVELQuery;
    }

    public async Task<List<IApplicationLevelUIPageViewModel>> ToApplicationLevelUIPageViewModels(
      FileLevelUIStructure structure, ALUIPagesContextObjectCreateArguments arguments, ProfileViewModel profileViewModel)
    {
      // These must be set before any item is evaluated, because every Eval below reads them; they
      // stay on the engine until the next call replaces them.
      _mEngine.Translations = structure.Translations;
      _mEngine.ContextObject = await _mContextFactory.Create(arguments);
      var menus = new List<IApplicationLevelUIPageViewModel>();
      // Output keeps section order, then item order. An unavailable section skips all its items,
      // and nested item Sections are not visited here.
      foreach (var section in structure.Sections)
      {
        if (IsSectionAvailable(section))
        {
          foreach (var item in section.Items)
          {
            var menu = await ToApplicationLevelUIPageViewModel(item, profileViewModel);
            if (menu != null)
            {
              menus.Add(menu);
            }
          }
        }
      }
      return menus;
    }

    public async Task<IApplicationLevelUIPageViewModel> ToApplicationLevelUIPageViewModel(FLUILangItem item, ProfileViewModel profileViewModel)
    {
      // Items without a reference id cannot become pages and are skipped before any expression is
      // evaluated.
      if (string.IsNullOrEmpty(item.ReferenceId))
      {
        return null;
      }

      // The availability expression must evaluate to a bool that is true; any other type,
      // including null, hides the item.
      var available = _mEngine.Eval(item.Available);
      if (!(available is bool) || ((bool)available) == false)
      {
        return null;
      }

      // Label, icon and selected icon must each evaluate to a non-empty string, or the item is
      // dropped.
      var label = _mEngine.Eval(item.Label);
      if (!(label is string) || string.IsNullOrEmpty((string)label))
      {
        return null;
      }
      var icon = _mEngine.Eval(item.Icon);
      if (!(icon is string) || string.IsNullOrEmpty((string)icon))
      {
        return null;
      }
      var selectedIcon = _mEngine.Eval(item.SelectedIcon);
      if (!(selectedIcon is string) || string.IsNullOrEmpty((string)selectedIcon))
      {
        return null;
      }
      // Only browser actions are accepted; any other action kind, or a null action, yields no
      // page.
      if (!(ToPerformAction(item.Action) is FLUIBrowserAction browserAction))
      {
        return null;
      }

      // The URL is resolved asynchronously by the action itself, and a null or empty result drops
      // the item.
      var url = await browserAction.GetURL();
      if (string.IsNullOrEmpty(url))
      {
        return null;
      }

      var subMenu = new DynamicPageViewModel(_mGetNavigateServicesUrlCommand, _mStateManager, profileViewModel, item.ReferenceId, url, (string)label, (string)icon, (string)selectedIcon, _mGetCauAvailabilityCommand);

      return subMenu;
    }

    private ALUIPagesContextObjectFactory _mContextFactory;
    private WebPageStateManager _mStateManager;
    private IGetNavigateServicesUrlWELNOVELQuery _mGetNavigateServicesUrlCommand;
    private IGetCauAvailabilityWELNOVELQuery _mGetCauAvailabilityCommand;
  }
}
