/*
 * Turns a file-level UI structure into the view models of a menu. ToCysavikActionViewModels first
 * builds a copy of the structure in which placeholder items are replaced by the items their
 * providers generate. It then keeps only the sections that evaluate as available and converts each
 * item with ToCysavikAction, which recurses into submenus. A separator is inserted between
 * non-empty sections. Every expression is evaluated by the one shared engine, and every
 * perform-action object built by ToPerformAction receives the same handler, availability query and
 * navigator given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using WelraVik.application.CysavikActions.Actions;
using WelraVik.application.CysavikActions.Model;
using WelraVik.application.CysavikActions.Placeholders;
using WelraVik.application.CysavikActions.ViewModels;
using WelraVik.IPC.Models;
using WelraVik.IPC.Queries;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WelraVik.application.CysavikActions.Adapters
{
    public class FileLevelUIAdapter
    {
        /// <summary>
        /// Shared by every evaluation and every created action, so its context object decides
        /// labels, availability and placeholder output.
        /// </summary>
        protected readonly FileLevelUILangEngine _mEngine;
        private readonly HttpClientHandler _mHttpClientHandler;
        private readonly CustomRendererFactory _mCustomRendererFactory;
        private readonly IGetCauAvailabilityWELNOVELQuery _mGetCauAvailabilityWELNOVELQuery;
        private readonly IApplicationTabNavigator _mApplicationTabNavigator;

        public FileLevelUIAdapter(FileLevelUILangEngine langEngine, IGetCauAvailabilityWELNOVELQuery getCauAvailabilityWELNOVELQuery, HttpClientHandler httpClientHandler = null, CustomRendererFactory customRendererFactory = null, IApplicationTabNavigator applicationTabNavigator = null)
        {
            _mEngine = langEngine;
            _mHttpClientHandler = httpClientHandler;
            // A null factory argument falls back to the shared singleton factory.
            _mCustomRendererFactory = customRendererFactory ?? CustomRendererFactory.Instance;
            _mGetCauAvailabilityWELNOVELQuery = getCauAvailabilityWELNOVELQuery;
            _mApplicationTabNavigator = applicationTabNavigator;
        }

        // Evaluates whether menu section/submenu is enabled
        protected bool IsSectionAvailable(FLUILangMenuSection section)
        {
            // Only a boolean true enables the section; null or any non-boolean result counts as
            // unavailable.
            return (_mEngine.Eval(section.Available) is bool b) && b;
        }

        /// <summary>
        /// Chooses the action wrapper by runtime type. A null or unrecognised action gives null, so
        /// the resulting view model has no perform action. The browser action receives only its
        /// Recipe, and the native action receives only the engine.
        /// </summary>
        public IPerformFLUIAction ToPerformAction(object action)
        {
            if (action is FLUILangBrowserAction formAction)
            {
                return new FLUIBrowserAction(formAction.Recipe, _mEngine, _mGetCauAvailabilityWELNOVELQuery, _mHttpClientHandler);
            }

            if (action is FLUILangWebViewAction webViewAction)
            {
                return new FLUIWebViewAction(webViewAction, _mEngine, _mGetCauAvailabilityWELNOVELQuery, _mHttpClientHandler);
            }

            if (action is FLUILangNativeAction nativeAction)
            {
                return new FLUINativeAction(nativeAction, _mEngine);
            }

            if (action is FLUILangApplicationTabAction tabAction)
            {
                return new FLUIApplicationTabAction(tabAction, _mEngine, _mGetCauAvailabilityWELNOVELQuery, _mApplicationTabNavigator, _mHttpClientHandler);
            }

            return null;
        }

        public CysavikActionViewModelBase ToCysavikAction(FLUILangItem item)
        {
            // The item is hidden unless Available evaluates to exactly true, so a missing or
            // non-boolean expression also hides it.
            if (!(_mEngine.Eval(item.Available) is bool available && available))
            {
                return null;
            }

            // A custom renderer takes over the whole item. If the factory cannot build it, the
            // item is dropped, and its label, icon and submenus are never evaluated.
            if (item.CustomRenderer != null)
            {
                string customRendererArgument = ResolveCustomRendererArgument(item.CustomRenderer.Argument);
                if (_mCustomRendererFactory.TryBuild(item.CustomRenderer.Name, customRendererArgument, _mEngine.ContextObject, _mEngine, out CysavikActionViewModelBase customRendererViewModel))
                {
                    return customRendererViewModel;
                }

                return null;
            }

            // A native item whose functionality is not registered is hidden rather than shown with
            // nothing behind it.
            if (item.Action is FLUILangNativeAction nativeAction
                && !NativeFunctionalityFactory.Instance.IsFunctionalityRegistered(nativeAction.Functionality))
            {
                return null;
            }

            // A label is required: a non-string or empty result hides the item.
            if (!(_mEngine.Eval(item.Label) is string label) || string.IsNullOrEmpty(label))
                return null;

            // A non-string icon result is treated as no icon and becomes an empty string.
            string iconUri = _mEngine.Eval(item.Icon) as string;
            if (iconUri == null)
            {
                iconUri = "";
            }

            // Unless the expression yields a boolean, icons default to monochromatic.
            bool isMonochromatic = true;
            if (_mEngine.Eval(item.IconIsMonochromatic) is bool boolValue)
            {
                isMonochromatic = boolValue;
            }

            // Unless the expression yields a boolean, items default to enabled.
            bool isDisabled = false;
            if (_mEngine.Eval(item.Disabled) is bool disabledValue)
            {
                isDisabled = disabledValue;
            }

            // Without a badge definition the default badge is used. With one, the text expression
            // result is stringified (null stays null) and the colour is passed through
            // unevaluated.
            CysavikActionBadge badge = new CysavikActionBadge();
            if (item.Badge != null)
            {
                string badgeText = _mEngine.Eval(item.Badge.Text)?.ToString();
                badge = new CysavikActionBadge(badgeText, item.Badge.Color);
            }

            List<CysavikActionViewModelBase> subMenus = new List<CysavikActionViewModelBase>();
            // Separators go only between non-empty sections, never first or last. For example,
            // sections with 2, 0 and 1 visible items give A1, A2, separator, C1. Unlike the top
            // level, these separators are not linked to their neighbours.
            for (int i = 0; i < item.Sections.Count; i++)
            {
                if (IsSectionAvailable(item.Sections[i]))
                {
                    List<CysavikActionViewModelBase> section = item.Sections[i].Items.Select(ToCysavikAction).Where(vm => vm != null).ToList();
                    if (section.Any())
                    {
                        if (subMenus.Any())
                            subMenus.Add(new CysavikActionSeparatorViewModel());
                        subMenus.AddRange(section);
                    }
                }
            }

            // A pure container item (no action, no renderer) whose sections all came out empty is
            // dropped. An item with no sections at all is still kept.
            if (item.Action == null && item.CustomRenderer == null && item.Sections.Count > 0 && !subMenus.Any())
            {
                return null;
            }

            string referenceId = "";
            if (item.ReferenceId != null)
            {
                // Unlike the other fields, the result is not type-checked here; a null result
                // leaves the id empty.
                referenceId = _mEngine.Eval(item.ReferenceId)?.ToString() ?? "";
            }

            // Only browser actions ask the pop-up panel to close.
            bool shouldClosePopUpPanel = item.Action is FLUILangBrowserAction;
            return new CysavikActionViewModel(referenceId, label, iconUri, isMonochromatic, subMenus, badge, ToPerformAction(item.Action), isDisabled, shouldClosePopUpPanel);
        }

        /// <summary>
        /// A null token gives null, and a JSON string gives its raw text. An object with a "func"
        /// key is evaluated as an expression and the result is JSON-serialized. Any other token
        /// gives its compact JSON text: for example {"a": 1} becomes {"a":1} and 5 becomes 5.
        /// </summary>
        private string ResolveCustomRendererArgument(JToken argToken)
        {
            if (argToken == null)
            {
                return null;
            }

            if (argToken.Type == JTokenType.String)
            {
                return argToken.Value<string>();
            }

            if (argToken.Type == JTokenType.Object && argToken["func"] != null)
            {
                FLUILangExprNode node = argToken.ToObject<FLUILangExprNode>();
                return JsonConvert.SerializeObject(ConvertToSerializable(_mEngine.Eval(node)));
            }

            return argToken.ToString(Formatting.None);
        }

        /// <summary>
        /// Recursively turns map context objects into dictionaries and List&lt;object&gt; values
        /// into lists, so the serializer sees plain collections. Other values, including other
        /// enumerable types, pass through unchanged.
        /// </summary>
        private static object ConvertToSerializable(object value)
        {
            switch (value)
            {
                case FileLevelUIMapContextObject map:
                    return map.ToDictionary().ToDictionary(m => m.Key, m => ConvertToSerializable(m.Value));
                case List<object> list:
                    return list.Select(ConvertToSerializable).ToList();
                default:
                    return value;
            }
        }

        public List<CysavikActionViewModelBase> ToCysavikActionViewModels(FileLevelUIStructure structure)
        {
            // Expansion runs first, on a new structure, so generated items go through the same
            // availability and label checks as authored ones. The input structure is not modified.
            FileLevelUIStructure expandedStructure = new FileLevelUIStructure
            {
                Sections = ExpandPlaceholders(structure.Sections).ToList(),
            };

            List<CysavikActionViewModelBase> menu = new List<CysavikActionViewModelBase>();
            for (int i = 0; i < expandedStructure.Sections.Count; i++)
            {
                FLUILangMenuSection section = expandedStructure.Sections[i];
                if (IsSectionAvailable(section))
                {
                    List<CysavikActionViewModelBase> vms = section.Items.Select(ToCysavikAction).Where(vm => vm != null).ToList();

                    if (vms.Any())
                    {
                        if (menu.Any())
                        {
                            // Top-level separators are given the view models of the section they
                            // precede.
                            CysavikActionSeparatorViewModel separator = new CysavikActionSeparatorViewModel();
                            separator.TrackNeighborVisibility(vms);
                            menu.Add(separator);
                        }
                        menu.AddRange(vms);
                    }
                }
            }
            return menu;
        }

        /// <summary>
        /// Lazy iterator that recurses into nested sections and carries each section's Available
        /// expression over unchanged. The caller's ToList forces it once.
        /// </summary>
        private IEnumerable<FLUILangMenuSection> ExpandPlaceholders(IEnumerable<FLUILangMenuSection> sections)
        {
            foreach (FLUILangMenuSection section in sections)
            {
                var items = new List<FLUILangItem>();
                foreach (FLUILangItem item in section.Items)
                {
                    if (item.Placeholder != null)
                    {
                        items.AddRange(ExpandPlaceholder(item));
                    }
                    else if (item.Sections?.Count > 0)
                    {
                        // Nested items are rebuilt around their expanded sections, so placeholders
                        // at any depth are replaced.
                        items.Add(new FLUILangItem(item, ExpandPlaceholders(item.Sections).ToList()));
                    }
                    else
                    {
                        items.Add(item);
                    }
                }
                yield return new FLUILangMenuSection
                {
                    Items = items,
                    Available = section.Available,
                };
            }
        }

        /// <summary>
        /// A placeholder whose own Available is not true, or whose name has no registered provider,
        /// expands to nothing. Provider output is inserted as is and is not expanded again.
        /// </summary>
        private IEnumerable<FLUILangItem> ExpandPlaceholder(FLUILangItem placeholderItem)
        {
            if (!(_mEngine.Eval(placeholderItem.Available) is bool available && available))
            {
                return Enumerable.Empty<FLUILangItem>();
            }

            IFLUIPlaceholderProvider provider = PlaceholderProviderFactory.Instance.GetProvider(placeholderItem.Placeholder?.Name);
            if (provider == null)
            {
                return Enumerable.Empty<FLUILangItem>();
            }

            return provider.Expand(_mEngine);
        }
    }
}
