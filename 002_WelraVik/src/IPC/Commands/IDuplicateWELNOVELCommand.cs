/*
 * Duplicates a set of items on one drive, returning a Result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FluentResults;

namespace WelraVik.IPC.Commands
{
    public interface IDuplicateWELNOVELCommand
    {
        Task<Result> Execute(string driveId, IEnumerable<DuplicateItem> items);
    }
}
