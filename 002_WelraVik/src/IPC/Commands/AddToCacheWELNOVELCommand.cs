/*
 * Turns a drive identifier and a sequence of cache warming items into a JSON parameter object and
 * sends it as the "addToCache" command through the inherited Execute overload, with a one-minute
 * timeout. Each item becomes an object holding its path and folder flag inside an "items" array.
 * The call reports only success or failure: whatever the reply carries is not read, and any
 * failure is replaced by one message naming the drive.
 */
namespace WelraVik.IPC.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Resources;
    using System.Threading.Tasks;

    using FluentResults;

    using Newtonsoft.Json.Linq;

    /// <seealso
    ///     cref="SingleWELNOVELCommandBase" />
    /// <seealso cref="IAddToCacheWELNOVELCommand" />
    public class AddToCacheWELNOVELCommand : SingleWELNOVELCommandBase, IAddToCacheWELNOVELCommand
    {
        /// <summary>
        ///     The command name
        /// </summary>
        private const string CommandName = "addToCache";

        /// <summary>
        ///     The command timeout
        /// </summary>
        private readonly TimeSpan _mCommandTimeout = TimeSpan.FromMinutes(1);

        /// <summary>
        ///     Initializes a new instance of the <see cref="AddToCacheWELNOVELCommand"/> class.
        /// </summary>
        public AddToCacheWELNOVELCommand()
            : base("AddToCacheWELNOVELCommand")
        {
        }

        /// <summary>
        ///     Executes the specified path.
        /// </summary>
        /// <param name="driveId">The drive identifier.</param>
        /// <param name="items">The items to be added to cache.</param>
        public async Task<Result> Execute(
            string driveId,
            IEnumerable<CacheWarmingItem> items)
        {
            var itemsJArray = new JArray();

            // Items are copied in input order and the sequence is enumerated once; an empty
            // sequence still sends an empty "items" array, and a null sequence makes the foreach
            // throw before anything is sent.
            foreach (var item in items)
            {
                itemsJArray.Add(new JObject
                                {
                                    new JProperty("path", item.Path),
                                    new JProperty("isFolder", item.IsFolder)
                                });
            }

            var commandParams = new JObject
                                {
                                    new JProperty(
                                        "driveId",
                                        driveId),
                                    new JProperty(
                                        "items",
                                        itemsJArray)
                                };

            var response = await Execute(
                               CommandName,
                               commandParams,
                               _mCommandTimeout);

            // Only the failure flag is checked, and the failure's own reasons are dropped in
            // favour of a message with the drive identifier.
            return response.IsFailed
                       ? Result.Fail(
                           $"Failed to add items to cache. DriveId: {driveId}")
                       : Result.Ok();
        }
    }
}
