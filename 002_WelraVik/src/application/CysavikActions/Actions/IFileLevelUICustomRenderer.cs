/*
 * Lets a renderer, looked up by Name, build an action view model from a string argument, the
 * invocation context object and the language engine.
 */
using WelraVik.application.CysavikActions.Model;
using WelraVik.application.CysavikActions.ViewModels;

namespace WelraVik.application.CysavikActions.Actions
{
    public interface IFileLevelUICustomRenderer
    {
        string Name { get; }
        CysavikActionViewModelBase Build(string argument, IFileLevelUIContextObject context, FileLevelUILangEngine engine);
    }
}
