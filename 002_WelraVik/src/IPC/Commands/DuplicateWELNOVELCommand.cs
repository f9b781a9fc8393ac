/*
 * Sends one duplicate request for a batch of items on a single drive, with a one-minute read
 * timeout. Each item carries its path, cloud id and folder flag. ShortcutPathItem and
 * DuplicateItem are plain data holders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WelraVik.Utils;
using FluentResults;
using JetBrains.Annotations;
using Newtonsoft.Json.Linq;
using NLog;

namespace WelraVik.IPC.Commands;

public class ShortcutPathItem
{
    public string Path { get; set; }
    public bool IsFolder { get; set; }
}

public class DuplicateItem
{
    public string Path { get; set; }
    public string CloudId { get; set; }
    public bool IsFolder { get; set; }
}

[UsedImplicitly]
public class DuplicateWELNOVELCommand : SingleWELNOVELCommandBase, IDuplicateWELNOVELCommand
{
    private const string CommandName = "duplicate";
    private readonly TimeSpan _mCommandTimeout = TimeSpan.FromMinutes(1);

    public DuplicateWELNOVELCommand() : base(nameof(DuplicateWELNOVELCommand))
    {
    }

    public async Task<Result> Execute(string driveId, IEnumerable<DuplicateItem> items)
    {
        // Items become a JSON array in the order given, and an empty sequence sends an empty
        // array. A null sequence makes Select throw before the base's try block, so that exception
        // reaches the caller.
        var jsonArrayItems = new JArray(items.Select(item =>
            new JObject(
                new JProperty("path", item.Path),
                new JProperty("cloudId", item.CloudId),
                new JProperty("isFolder", item.IsFolder))));

        var jsonObject = new JObject(
            new JProperty("driveId", driveId),
            new JProperty("items", jsonArrayItems)
        );

        var result = await Execute(CommandName, jsonObject, _mCommandTimeout);

        // Whatever reason the base gave is replaced by a single message with the drive id.
        if (result.IsFailed)
        {
            return Result.Fail("Failed to duplicate items. DriveId: " + driveId);
        }

        return Result.Ok();
    }
}
