using System.Collections.Generic;

namespace WelraVik.IPC.Models
{
    /// <summary>
    /// Stateful result which can gather sub-results with addition operator
    /// </summary>
    public class IgnoreSkipsResult
    {
        #region Enums

        public enum IgnoreSkipsStatus
        {
            /// <summary>
            /// Request was succesful
            /// </summary>
            Success,

            /// <summary>
            /// Something went wrong, this is a generic error,
            /// when NotEnoughSpace is not applicable.
            /// </summary>
            GenericError,

            /// <summary>
            /// Operation can't be finished because of the lack
            /// of space in file cache.
            /// </summary>
            NotEnoughSpace,
        }
        #endregion

        /// <summary>
        /// Defaults to Success, the first enum member, until a sub-result reports otherwise.
        /// </summary>
        public IgnoreSkipsStatus Status { get; set; }

        public List<string> IgnoredPaths { get; set; } = new List<string>();

        /// <summary>
        /// Combines two results. The paths are appended into the left operand's own list, so the
        /// left result also sees them.
        /// </summary>
        public static IgnoreSkipsResult operator+ (
            IgnoreSkipsResult left, IgnoreSkipsResult right)
        {
            var result = new IgnoreSkipsResult()
            {
                IgnoredPaths = left.IgnoredPaths,
            };

            result.IgnoredPaths.AddRange(right.IgnoredPaths);

            // whenever the second status is not succesful, return it instead
            // of the first one
            result.Status = right.Status != IgnoreSkipsStatus.Success ?
                right.Status :
                left.Status;

            return result;
        }
    }
}
