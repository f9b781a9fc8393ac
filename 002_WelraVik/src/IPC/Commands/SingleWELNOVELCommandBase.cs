/*
 * Holds two base classes that each send one command over the pipe and turn the reply into a
 * Result. Each first refuses when WELNOVELCommands.Exiting is set. It then builds the command with
 * BuildCmd, awaits PipeCmdHelper and logs any exception before returning its message as a failure.
 * The non-generic form reports only success or failure. The generic form also returns the reply's
 * output text, which subclasses can test for an error payload of TErrorData through HasError.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using FluentResults;
using NLog;
using WelraVik.Utils;
using WelraVik.IPC.Models;
using Newtonsoft.Json;

namespace WelraVik.IPC.Commands;

public abstract class SingleWELNOVELCommandBase
{
    protected readonly Logger _mLogger;

    protected SingleWELNOVELCommandBase(string loggerName)
    {
        _mLogger = LogHelper.GetLogger(loggerName);
    }

    protected async Task<Result> Execute(string commandName, JObject commandParameters,
        TimeSpan? readTimeout = null)
    {
        if (WELNOVELCommands.Exiting)
        {
            return Result.Fail("WELNOVELCommand is exiting.");
        }
        try
        {
            var response =
                await PipeCmdHelper.ExecuteSingleCommandAsync(WELNOVELCommands.BuildCmd(commandName, commandParameters), readTimeout);

            // On a non-success reply, the failure message is the whole response text.
            return response.IsSuccess() ? Result.Ok() : Result.Fail(response.ToString());
        }
        catch (Exception exc)
        {
            _mLogger.Error(exc);
            return Result.Fail(exc.Message);
        }
    }
}

public abstract class SingleWELNOVELCommandBase<TErrorData>
{
    protected readonly Logger _mLogger;

    protected SingleWELNOVELCommandBase(string loggerName)
    {
        _mLogger = LogHelper.GetLogger(loggerName);
    }
    
    protected async Task<Result<string>> Execute(string commandName, JToken commandParameters)
    {
        if (WELNOVELCommands.Exiting)
        {
            return Result.Fail("WELNOVELCommand is exiting.");
        }
        try
        {
            var response =
                await PipeCmdHelper.ExecuteSingleCommandAsync(WELNOVELCommands.BuildCmd(commandName, commandParameters.ToString()));
            
            // OutBuffer is read before success is known, but only a success returns it.
            var resultValue = response.OutBuffer.ToString();

            return response.IsSuccess() ? Result.Ok(resultValue) : Result.Fail<string>(response.ToString());
        }
        catch (Exception exc)
        {
            _mLogger.Error(exc);
            return Result.Fail<string>(exc.Message);
        }
    }

    /// <summary>
    /// Returns true only when responseData parses as an error response whose Data is not null. With
    /// MissingMemberHandling.Error, any JSON member the error type lacks makes deserialization
    /// throw. A normal reply with other fields is therefore caught below as no error, with
    /// errorResponse set to null. Only JsonSerializationException is caught, so other exceptions
    /// pass to the caller.
    /// </summary>
    protected bool HasError(string responseData, out WELNOVELCommandErrorResponse<TErrorData> errorResponse)
    {
        try
        {
            errorResponse = JsonConvert.DeserializeObject<WELNOVELCommandErrorResponse<TErrorData>>(
                responseData, 
                new JsonSerializerSettings
                {
                    MissingMemberHandling = MissingMemberHandling.Error
                }
            );

            if (errorResponse == null)
            {
                return false;
            }

            return errorResponse.Data != null;
        }
        catch (JsonSerializationException exc)
        {
            errorResponse = null;
            _mLogger.Error($"Failed to serialize ErrorData " +
                $"of type: {typeof(TErrorData)}. Reason: {exc.Message}");

            return false;
        }
    }
}
