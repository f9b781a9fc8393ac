/*
 * Expands the "pint" placeholder into at most two category items, Edit and Integrations, using the
 * action groups carried in the engine's invocation arguments. Each category becomes a submenu with
 * one section, holding one native "pintInvoke" item per entry. Groups that are missing or empty
 * add no category, and a missing context yields no items at all.
 */
using System.Collections.Generic;
using System.Linq;
using WelraVik.application.CysavikActions.Actions;
using WelraVik.application.CysavikActions.Model;
using WelraVik.IPC.Models;

namespace WelraVik.application.CysavikActions.Placeholders
{
    public class PintPlaceholderProvider : IFLUIPlaceholderProvider
    {
        /// <summary>
        /// Embedded PNG data URIs, used directly as the category icon values.
        /// </summary>
        private const string EditIconUri = "data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAAEAAAABACAYAAACqaXHeAAAACXBIWXMAAAsTAAALEwEAmpwYAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAOVSURBVHgB7ZtLdtMwFIav+5gx6BLcGTOygvSmLed0SFdAugKWkLADWAHJCmhmDBJQ2ABhBTUzhuGUWUjMvbGTKrIsP/KS3HznAImiyvn+ypIsG4ADBw48ZzyoGIjoA5wiQBgAnARCfAlM9SsTAOKNH8LkE79UPup4cPo+LYhKBID4uhbC7Bu9PEupElAIDV0IR+A4OeSZRe9I4HQAafIeeIL+CRLV8U0iJGcDSJcP6XzvN4ZicA5REBKPqLbjZABm+a9tKIBzAUSjfbZ8Ha9bNBXi6k9PR2p7DvaASQ2SA55Q5SmQtlzBm9cRgdqagwFMBf01VgqxjpctfqGTj+pP73StObkOoOGcxoBj3dQnILkQGnswpTWAGOnasj4A/s3StObTF+0JMbhflBtCkDHKM1YHcIFXvHhpLt6H9Pq7GHQX7zNCyJRnrA1AlV+QM4Rc8ox1AfBqLYTHz5A8l5dkhJBbnrEqgEj+L4mEtay6mhB8gOMazxLEGHJiTQAGebqS87ohhC31Z9QQymDFOiBa3enkvVHUnfttmtsT8zj99jqI1whrcAx7Jt7I4PP35eonLP+Pz+Xf/C4IHkbn/vkfKr9R2/gVPPSgJHvtAZK8v/rJUn68Wtd7p7ZBPWMIa7C3ANLk+VpeL6+rC126BujAGuxlEDQLDZpl65Zh5wHYJM/s9BSINjLskWd2FoC0i+PL5dFGxn7k4za3T5EtrF3KM1vvAbxQsVWe2WoAdbx6S0tYa+Xj9rcDy/NSFRIHtEc+PsbmcUWe2fgpEG1KauXvbJOPj7U5UnZkF/IducwG+fh4m8FFeeYENkDaXjxd2NySkJALbZKPj7se6fLJfTnb5ONjl8d1+fj45UjZtg5I/tYV+fg7FMcg31BvQNosH3+PYlRJnskdgOGGhbPyTK5p8GnPHjR79u7KM5k9wHzDwm15xngtkH3Dwm15JrUHFNmzN9W3WZ7RBvBc5JnEKVDkhoW5vv3yjGYWmD+F5cslkUy/qdZ0XZ7RDIKeOtrf62SqIM9oAghfye+o6w/VGlWRZxIB0B1YXyly5sKmDJoxQJ3zX8wDQER/Bke0zT1pQkXkmZVpML6D80MqGtO+/gc6DRBA/9CSy/KM0gNmvvL5Gcm3IQXX5RllDPAyn85a1gT46Lo8o/SA0DdVjv4nxqxHfzpFHkWzGSUAL5g/fCaXVFBaJnEtgHjZpOILCuJnVaUPHDiw5D+oScKF1/9QowAAAABJRU5ErkJggg==";
        private const string IntegrationsIconUri = "data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAAEAAAABACAYAAACqaXHeAAAACXBIWXMAAAsTAAALEwEAmpwYAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAIzSURBVHgB7ZrNTcNAEIWfA+KGoAPcAVABiwCJIx0QOoAOQgVAB6ECOCLxN6IBKMF0kAsnQoaxQlAECfYuu2TNzndx7CSj7Itn8mY2gJI2GSLGmG0jHzGHN+aI6KoYvxKlAMbs5oz+BcBr8AyDOw90dzw6byFKXg9DLL4kQ9YxZuczdqQCYBlh+RRgHs2AJFcLOMKSVXLIJz3XCAEytM6JrrtwxJitLk8RINYU+DNUACROrRowNCQDqZwtT9V5UAAL30zJLKgUQArInpiHi6FnYvihjPVaiOHZnLUIlSkgSz5BGPKh4ZktdWpAjnCsYsZY+wCxksdwhlfkjmojIqwFILrpwJFhMeU2IkJ9ABJHBUDiqBVGA2AMNmSKA1fEya5Mc7FNGYi0RYQ2AhBrCvQQFC5GjyIV4K2LcCIUYuZodBJlCkif/GSMWZc5ftksLcEb2TPQPx2/Em0NEBEKOQTvFtUHIHHUCMGSDbN1D0c4/I6PNZWbo7JgX4PASZQ/dU/wgAxqJM78me2MsYYA24+hNioDUGRYXCe6rO0hatQAztEccuBlz+YNdYpgdHn7M3ZfmMtQdBPurElndvIlXlkDjuAMS6OEfTjiMhQlOCJD0QlXuUd0S3CPaX6zYaNGCImjAiBxVAAkjgqAxFEBkDgqABJHBUDiuAxFnXtPntC2lv/k9h3Thv94B1jtKdYQICM0iv6lzasrBcjQP5DRsVXQGvQ+RmGeY/LBx56ioiiKoihKJe+d4JP8zihRfAAAAABJRU5ErkJggg==";

        /// <summary>
        /// The factory looks this name up case-insensitively.
        /// </summary>
        public string Name => "pint";

        public IEnumerable<FLUILangItem> Expand(FileLevelUILangEngine engine)
        {
            // Null-conditional access makes a missing context, arguments or groups object give an
            // empty expansion.
            PintActionGroups pintActions = engine.ContextObject?.InvocationArgs?.PintActions;
            if (pintActions == null)
            {
                return Enumerable.Empty<FLUILangItem>();
            }

            var categories = new List<FLUILangItem>();

            // Call order fixes menu order: Edit comes before Integrations.
            AddCategory(categories, pintActions.Edit, "pint.category.edit", "Edit", EditIconUri);
            AddCategory(categories, pintActions.Integrations, "pint.category.integrations", "Integrations", IntegrationsIconUri);

            return categories;
        }

        private static void AddCategory(List<FLUILangItem> target, List<WelraVik.IPC.Models.PintActionItem> group, string labelKey, string labelFallback, string iconUri)
        {
            // A null or empty group is skipped, so no category appears with an empty submenu.
            if (group == null || group.Count == 0)
            {
                return;
            }

            var subItems = group.Select(BuildPintItem).ToList();
            // The label is an expression node calling TR with a key and a fallback text, so it is
            // resolved by the engine when the adapter evaluates labels. Available is set to the
            // literal true.
            target.Add(new FLUILangItem
            {
                Label = new FLUILangExprNode
                {
                    Func = "TR",
                    Args = new List<object> { labelKey, labelFallback }
                },
                Icon = iconUri,
                Available = true,
                Sections = new List<FLUILangMenuSection>
                { 
                    new FLUILangMenuSection() { Items = subItems },
                },
            });
        }

        /// <summary>
        /// Each entry becomes a native item with a coloured icon. Its reference id joins app id and
        /// entry action id: for example "a1" and "e2" give "pint:a1:e2", and a missing Argument
        /// gives "pint::". The adapter shows these items only if "pintInvoke" is registered as a
        /// native functionality.
        /// </summary>
        private static FLUILangItem BuildPintItem(WelraVik.IPC.Models.PintActionItem pintItem)
        {
            return new FLUILangItem
            {
                Label = pintItem.Label ?? "",
                Icon = pintItem.Icon ?? "",
                IconIsMonochromatic = false,
                Available = true,
                Disabled = false,
                ReferenceId = $"pint:{pintItem.Argument?.AppId}:{pintItem.Argument?.EntryActionId}",
                Action = new FLUILangNativeAction
                {
                    Type = FLUILangAction.TypeEnum.native,
                    Functionality = "pintInvoke",
                },
            };
        }
    }
}
