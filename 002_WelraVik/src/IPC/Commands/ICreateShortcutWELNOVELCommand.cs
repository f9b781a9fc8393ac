/*
 * Creates shortcuts for a set of path items on one drive.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FluentResults;

namespace WelraVik.IPC.Commands
{
    public interface ICreateShortcutWELNOVELCommand
    {
        Task<Result> Execute(string driveId, IEnumerable<ShortcutPathItem> items);
    }
}
