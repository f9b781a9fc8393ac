/*
 * Builds a JSON context tree that describes one file-level action invocation and exposes it by
 * member name to the action-menu language engine. The tree holds the selected items, the user, the
 * client and OS versions, and the cloud configuration. The main constructor turns each selected
 * item into an item object through BuildItemObject. A second constructor builds a smaller tree,
 * without items, token or source, for messaging. Access resolves one member at a time and wraps
 * nested objects in new context objects, so callers walk the tree one level per call. SetResponse
 * and RemoveResponse add and clear a "response" subtree on the same object between renderings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Newtonsoft.Json.Linq;
using NLog;
using System.Linq;
using WelraVik.application.CysavikActions.Factories;
using WelraVik.application.CysavikActions.Model;
using WelraVik.IPC.Models;
using WelraVik.Utils;

namespace WelraVik.application.CysavikActions {
    public class ContextObjectException : Exception {
        public ContextObjectException(string message): base(message)
        {
        }
    }
    
    /// <summary>
    /// Root or nested node of the context tree; nested nodes share only their JObject and carry no
    /// invocation arguments.
    /// </summary>
    public class FLUIContextObject : IFileLevelUIContextObject, IFileLevelUIAccessible {
        private static readonly Logger _mLogger = LogHelper.GetLogger("FLUIContextObject");
        /// <summary>
        /// Backing JSON for every member lookup; the constructors fill it and SetResponse and
        /// RemoveResponse change it later.
        /// </summary>
        protected JObject _mContextContent;
        protected ShowCysavikActionsMenuEventArgs _mInvocationArgs;

        /// <summary>
        /// Null for nested nodes and for messaging context objects, because only the menu
        /// constructor sets it.
        /// </summary>
        public ShowCysavikActionsMenuEventArgs InvocationArgs {
            get { return _mInvocationArgs; }
        }
        
        /// <summary>
        /// Creates a nested context object from the given content.
        /// </summary>
        /// <param name="content"></param>
        public FLUIContextObject(JObject content) {
            // InvocationArgs stays null here; Access uses this constructor to wrap every nested
            // object.
            _mContextContent = content;
        }
        
        /// <summary>
        /// Creates a context object for the actions.
        /// </summary>
        public FLUIContextObject(ShowCysavikActionsMenuEventArgs invocationArgs, List<long> version, JObject fullCloudConfig) {
            _mInvocationArgs = invocationArgs;
            _mContextContent = new JObject();
            
            var itemsArray = new JArray();
            // A null or empty Items list gives an empty "items" array instead of a missing key.
            if (invocationArgs.Items != null && invocationArgs.Items.Count > 0) {
                foreach (var item in invocationArgs.Items) {
                    JObject itemObject = BuildItemObject(item, invocationArgs.UserName);
                    itemsArray.Add(itemObject);
                }
            }
            _mContextContent["items"] = itemsArray;
            // Counts the raw Items list, so a null list reads as 0.
            _mContextContent["itemCount"] = invocationArgs.Items?.Count ?? 0;
            // "item" is the first selected entry. With no selection it is an empty object, so
            // Access("item") still returns a node whose own lookups return null.
            if (itemsArray.Count > 0) {
                _mContextContent["item"] = itemsArray[0];
            } else {
                _mContextContent["item"] = new JObject();
            }

            _mContextContent["user"] = new JObject();
            _mContextContent["user"]["role"] = invocationArgs.UserRole ?? "";
            _mContextContent["user"]["accessType"] = invocationArgs.AccessType ?? "";
            _mContextContent["user"]["domain"] = invocationArgs.Domain;
            // The decoded token goes under both "user" and "httpClientData".
            _mContextContent["user"]["access-token"] = invocationArgs.EncodedAccessToken.DecodeString();
            _mContextContent["httpClientData"] = new JObject();
            _mContextContent["httpClientData"]["domain"] = invocationArgs.Domain;
            _mContextContent["httpClientData"]["accessToken"] = invocationArgs.EncodedAccessToken.DecodeString();
            _mContextContent["client"] = new JObject();
            _mContextContent["client"]["version"] = JArray.FromObject(version);
            _mContextContent["os"] = new JObject();
            _mContextContent["os"]["type"] = "windows";
            var osVersion = Environment.OSVersion.Version;
            // Only three parts are kept, for example OS version 10.0.19045.0 becomes [10, 0,
            // 19045].
            var osVerList = new List<long> {osVersion.Major, osVersion.Minor, osVersion.Build};
            _mContextContent["os"]["version"] = JArray.FromObject(osVerList);
            _mContextContent["cloudConfig"] = fullCloudConfig;
            // Only the exact DriveType "SmartCache" selects the alternate value; any other value,
            // including null, gives "normal".
            _mContextContent["source"] = (invocationArgs.DriveType == "SmartCache") ? "abc" : "normal";
        }
        
        /// <summary>
        /// Maps one selected item to the JSON shape the menu expressions read. Missing optional
        /// parts (offline info, parent, strings) become fixed defaults rather than nulls.
        /// </summary>
        private static JObject BuildItemObject(SelectedItemInfo item, string userName) {
            JObject itemObject = new JObject();
            itemObject["type"] = item.IsFolder ? "folder" : "file";
            // The leading dot is removed, so "C:\Docs\report.tar.gz" gives "gz" and a path without
            // an extension gives "".
            itemObject["filenameExtension"] = Path.GetExtension(item.Path ?? "").TrimStart('.');
            itemObject["isShortcut"] = item.IsResolvedByShortcut;
            itemObject["size"] = item.Size;
            // An empty or null ID becomes a JSON null; any other ID is stored percent-encoded.
            itemObject["entryID"] = string.IsNullOrEmpty(item.EntryID) ? null : WebUtility.UrlEncode(item.EntryID);  
            itemObject["path"] = item.Path;
            // Without a supplied parent path, the directory of Path is used with backslashes
            // turned into slashes, e.g. "C:\Docs\a.txt" gives "C:/Docs". A root or null path gives
            // "".
            itemObject["parentPath"] = string.IsNullOrEmpty(item.ParentPath)
                ? (Path.GetDirectoryName(item.Path ?? "")?.Replace("\\","/") ?? "")
                : item.ParentPath;
            itemObject["filename"] = Path.GetFileName(item.Path ?? "");
            // Only the last extension is dropped: "report.tar.gz" gives "report.tar".
            itemObject["pathStem"] = Path.ChangeExtension(Path.GetFileName(item.Path ?? ""), null);
            itemObject["cloudID"] = item.CloudID;
            // An item locked by the current user counts as locked even when IsLocked is false.
            itemObject["isLocked"] = item.IsLocked || item.IsLockedByCurrentUser;
            itemObject["isOwned"] = item.IsLockedByCurrentUser;
            itemObject["lock"] = new JObject();
            // "#me" when the item is not locked or the lock owner name equals the invoking user
            // name; otherwise it is the owner's name.
            itemObject["lock"]["owner"] = !item.IsLocked || item.LockOwnerName == userName ? "#me" : item.LockOwnerName;
            itemObject["lock"]["isCollaborationLock"] = item.IsCollaborationLock;
            itemObject["lock"]["isOwned"] = item.IsLockedByCurrentUser;
            itemObject["preCachingInProgress"] = item.IsPreCachingInProgress;
            itemObject["isSpecial"] = item.IsSpecial;
            itemObject["specialType"] = item.SpecialType ?? "";
            itemObject["offlineInfo"] = new JObject();
            // Without offline info the item reads as online, not a root and not processing.
            itemObject["offlineInfo"]["realm"] = item.OfflineInfo?.Realm ?? "online";
            itemObject["offlineInfo"]["isRoot"] = item.OfflineInfo?.IsRoot ?? false;
            itemObject["offlineInfo"]["isProcessing"] = item.OfflineInfo?.IsProcessing ?? false;
            itemObject["isSkipped"] = item.IsSkipped;
            itemObject["permission"] = item.Permission ?? "";
            itemObject["parent"] = new JObject();
            itemObject["parent"]["permission"] = item.Parent?.Permission ?? "";
            itemObject["parent"]["isSkipped"] = item.Parent?.IsSkipped ?? false;      
            return itemObject;
        }

        /// <summary>
        /// This constructor is only used for messaging context objects.
        /// </summary>
        /// <param name="invocationArgs"></param>
        /// <param name="version"></param>
        /// <param name="fullCloudConfig"></param>
        public FLUIContextObject(ALUIPagesContextObjectCreateArguments invocationArgs, List<long> version, JObject fullCloudConfig) {
            _mContextContent = new JObject();
            _mContextContent["user"] = new JObject();
            _mContextContent["user"]["role"] = "<unspecified>";
            _mContextContent["user"]["accessType"] = "";
            _mContextContent["user"]["domain"] = invocationArgs.Domain;
            _mContextContent["httpClientData"] = new JObject();
            _mContextContent["httpClientData"]["domain"] = invocationArgs.Domain;
            _mContextContent["client"] = new JObject();
            _mContextContent["client"]["version"] = JArray.FromObject(version);
            _mContextContent["os"] = new JObject();
            _mContextContent["os"]["type"] = "windows";
            var osVersion = Environment.OSVersion.Version;
            var osVerList = new List<long> {osVersion.Major, osVersion.Minor, osVersion.Build};
            _mContextContent["os"]["version"] = JArray.FromObject(osVerList);
            _mContextContent["cloudConfig"] = fullCloudConfig;
        }

        /// <summary>
        /// Looks up a top-level member ignoring case and converts it to a plain .NET value the
        /// engine can use. A missing member makes memberValue null, which skips every case.
        /// </summary>
        public object Access(string memberName) {
            JToken memberValue = _mContextContent.GetValue(memberName, StringComparison.InvariantCultureIgnoreCase);
            switch (memberValue?.Type) {
                case JTokenType.None:     return null;
                // Each access wraps the object in a new node, so nested lookups continue through
                // this same method.
                case JTokenType.Object:   return new FLUIContextObject(memberValue.ToObject<JObject>());
                case JTokenType.Integer:  return memberValue.ToObject<Int64>();
                case JTokenType.String:   return memberValue.ToObject<String>();
                case JTokenType.Boolean:  return memberValue.ToObject<Boolean>();
                // Arrays come back as a list rather than as a context node, so elements cannot be
                // walked with Access.
                case JTokenType.Array:    return memberValue.ToObject<List<object>>();
            }
            // Floats, JSON nulls, other token types and missing members all end here; for example,
            // a decimal cloud setting or a response cleared by RemoveResponse returns null.
            return null;
        }

        /// <summary>
        /// Adds response info to the context object for the message rendering engine.
        /// </summary>
        /// <param name="headers">Response HTTP headers.</param>
        /// <param name="body">Optional response body.</param>
        public void SetResponse(Dictionary<string, string> headers, string body)
        {
            // Replaces any earlier response, so headers and body from a previous call never carry
            // over.
            _mContextContent["response"] = new JObject();
            _mContextContent["response"]["headers"] = new JObject();
            foreach (var header in headers)
                _mContextContent["response"]["headers"][header.Key] = header.Value;

            // A null body leaves "body" absent rather than null.
            if (body != null)
            {
                try
                {
                    // A body like {"ok":true} is stored as an object that Access can walk.
                    var jobject = JObject.Parse(body);
                    _mContextContent["response"]["body"] = jobject;
                }
                catch (Newtonsoft.Json.JsonReaderException)
                {
                    // Body text that JObject.Parse rejects with JsonReaderException, such as plain
                    // text, is kept as a string.
                    _mContextContent["response"]["body"] = body;
                }
            }
        }

        /// <summary>
        /// Removes response info from the context object for the message rendering engine.
        /// </summary>
        public void RemoveResponse()
        {
            // Stores a JSON null under "response", which Access then reports as null.
            _mContextContent["response"] = null;
        }
    }
}
