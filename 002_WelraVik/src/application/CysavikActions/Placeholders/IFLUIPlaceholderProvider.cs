/*
 * A provider, looked up by Name, that uses the language engine to expand into a sequence of
 * FLUILangItem values.
 */
using WelraVik.application.CysavikActions.Model;
using System.Collections.Generic;

namespace WelraVik.application.CysavikActions.Placeholders
{
    public interface IFLUIPlaceholderProvider
    {
        string Name { get; }
        IEnumerable<FLUILangItem> Expand(FileLevelUILangEngine engine);
    }
}
