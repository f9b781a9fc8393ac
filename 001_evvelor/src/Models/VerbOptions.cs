/*
 * Declares the attributes that mark an options class as a command verb and its properties as
 * command-line options, each with help text and a hidden flag.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace evvelor.Models
{
    [AttributeUsage(AttributeTargets.Class)]
    internal sealed class VerbAttribute : Attribute
    {
        public VerbAttribute(string name) => Name = name;

        public string Name { get; }
        public string HelpText { get; set; }
        public bool Hidden { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    internal sealed class OptionAttribute : Attribute
    {
        /// <summary>
        /// The char constructor stores the short name as a one-character string and leaves LongName
        /// null; the string constructor does the reverse.
        /// </summary>
        public OptionAttribute(char shortName) => ShortName = shortName.ToString();
        public OptionAttribute(string longName) => LongName = longName;

        public string ShortName { get; }
        public string LongName { get; }
        public bool Required { get; set; }
        public string HelpText { get; set; }
        public bool Hidden { get; set; }
    }
}
