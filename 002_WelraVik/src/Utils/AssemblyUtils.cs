/*
 * Exposes the executing assembly and values read from it: its location, GUID and description. The
 * assembly is looked up on first access and cached in a private singleton, so later reads reuse
 * it.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace WelraVik.Utils
{
    class AssemblyUtils
    {
        private AssemblyUtils() { }
        public static Assembly TheAssembly
        {
            get
            {
                // Lazy lookup: only the first call asks reflection for the assembly, and the
                // instance field keeps it.
                if (Instance._mAssembly == null)
                {
                    Instance._mAssembly = Assembly.GetExecutingAssembly();
                }

                return Instance._mAssembly;
            }
        }

        public static string Location
        {
            get
            {
                return TheAssembly.Location;
            }
        }

        private static AssemblyUtils Instance { get; } = new AssemblyUtils();
        private Assembly _mAssembly = null;

        /// Returns the guid of this assembly, which can be used to register the DLL
        /// in idempotent manner. This assumes the AssemblyGuid header is set.
        public static Guid AssemblyGuid
        {
            get
            {
                var guid = TheAssembly?.GetCustomAttribute<GuidAttribute>()?.Value;
                // When no GuidAttribute is present, this fixed GUID is used, so the property never
                // returns an empty value.
                return new Guid(guid ?? "b8be5150-0ed5-49bf-a41c-c461283f3c98");
            }
        }

        public static string AssemblyDescription
        {
            get
            {
                // A missing assembly or attribute yields an empty string, not null.
                return TheAssembly?.GetCustomAttribute<AssemblyDescriptionAttribute>()?.Description ?? "";
            }
        }
    }
}
