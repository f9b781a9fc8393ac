/*
 * Reads a file's length in bytes as a FluentResults value. Any exception, such as a missing file,
 * becomes a failed result carrying the exception's message.
 */
using System;
using System.IO;

using FluentResults;

namespace WelraVik.application.CysavikActions.Queries
{

    public class GetFileSizeQuery : IGetFileSizeQuery
    {
        public Result<long> Get(string path)
        {
            try
            {
                var fileInfo = new FileInfo(path);
                return fileInfo.Length.ToResult();
            }
            catch (Exception ex)
            {
                return Result.Fail(ex.Message);
            }
        }
    }
}
