/*
 * Sends the "createShortcut" command for a drive, packing each shortcut path item as an object
 * with its path and folder flag into an "items" array next to the drive identifier. The request
 * goes through the inherited Execute overload with a one-minute timeout. The outcome is reduced to
 * plain success or a failure message naming the drive, and reply data is not used.
 */
namespace WelraVik.IPC.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using FluentResults;

    using Newtonsoft.Json.Linq;

    /// <summary>
    ///     The Create Shortcut WELNOVEL command.
    /// </summary>
    public class CreateShortcutWELNOVELCommand
        : SingleWELNOVELCommandBase,
          ICreateShortcutWELNOVELCommand
    {
        /// <summary>
        ///     Command name.
        /// </summary>
        private const string CommandName = "createShortcut";

        /// <summary>
        ///     The command timeout.
        /// </summary>
        private readonly TimeSpan _mCommandTimeout = TimeSpan.FromMinutes(1);

        /// <summary>
        ///     Initializes a new instance of the <see cref="CreateShortcutWELNOVELCommand" /> class.
        /// </summary>
        public CreateShortcutWELNOVELCommand()
            : base("CreateShortcutWELNOVELCommand")
        {
        }

        /// <summary>
        ///     Executes the specified parameters.
        /// </summary>
        /// <param name="driveId">The drive identifier.</param>
        /// <param name="items">The items to be shortcut.</param>
        public async Task<Result> Execute(
            string driveId,
            IEnumerable<ShortcutPathItem> items)
        {
            // Select is lazy, so the JArray constructor is what enumerates the items; a null
            // sequence throws ArgumentNullException from Select, and an empty one yields an empty
            // array. For one folder item with path "docs" the array is
            // [{"path":"docs","isFolder":true}].
            var itemsJArray = new JArray(
                items.Select(
                    item => new JObject
                            {
                                new JProperty(
                                    "path",
                                    item.Path),
                                new JProperty(
                                    "isFolder",
                                    item.IsFolder)
                            }));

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

            // Reasons carried by a failed response are not passed on; callers see only the drive
            // identifier in the message.
            return response.IsFailed
                       ? Result.Fail(
                           $"Failed to create shortcuts. DriveId: {driveId}")
                       : Result.Ok();
        }
    }
}
