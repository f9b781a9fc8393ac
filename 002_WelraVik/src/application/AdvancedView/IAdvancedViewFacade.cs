/*
 * Shows the advanced view for one drive, synchronously and without returning a result.
 */
using WelraVik.IPC.Models;
using FluentResults;

namespace WelraVik.application.AdvancedView
{
	public interface IAdvancedViewFacade
	{
        void Show(Drive drive);
    }
}
