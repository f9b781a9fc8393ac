/*
 * Pairs a FunctionalityName with an awaitable Execute that receives the language engine and a
 * reference ID string.
 */
using WelraVik.application.CysavikActions.Model;
using System.Threading.Tasks;

namespace WelraVik.application.CysavikActions.Actions
{
    public interface INativeFunctionality
    {
        string FunctionalityName { get; }
        Task Execute(FileLevelUILangEngine engine, string referenceID);
    }
}
