// Stand-in for CefSharp.Wpf's CefSettings: the values WelraVik sets before Cef.Initialize.
using System.Collections.Generic;

namespace CefSharp.Wpf
{
    public class CefSettings
    {
        public string CachePath { get; set; }

        public CommandLineArgsDictionary CefCommandLineArgs { get; } = new CommandLineArgsDictionary();
    }
}

namespace CefSharp
{
    /// <summary>
    /// Command-line switches of the engine, by name; a switch added without a value has an empty
    /// one.
    /// </summary>
    public class CommandLineArgsDictionary : Dictionary<string, string>
    {
        public void Add(string name)
        {
            Add(name, string.Empty);
        }
    }
}
