/*
 * Reads shared settings from appSettings on every access: boolean flags through Flag, and the set
 * of 10.x manager versions.
 */
using System;
using System.Collections.Generic;
using System.Configuration;

namespace FT.GenericBL
{
    /// <summary>Settings shared by the application's parts, from Web.config appSettings.</summary>
    public static class GenericConfigManager
    {
        public static bool EXCEPTION_STACKTRACE_STATUS { get { return Flag("EXCEPTION_STACKTRACE_STATUS"); } }
        public static bool SINGLEINTERFACE_ACTIVE_STATUS { get { return Flag("SINGLEINTERFACE_ACTIVE_STATUS"); } }

        /// <summary>The manager versions of the 10.x integrated manager, from a comma separated list.</summary>
        public static Dictionary<string, string> MANAGER_VERSION_INTEGRATED_10X_LIST
        {
            // Rebuilt on each get. Entries are trimmed, blank entries are skipped, duplicates
            // collapse onto one key, and a missing setting gives an empty dictionary; for example
            // " 10.1, ,10.2,10.1" gives keys 10.1 and 10.2.
            get
            {
                Dictionary<string, string> dictVersions = new Dictionary<string, string>();
                foreach (string strVersion in (ConfigurationManager.AppSettings["MANAGER_VERSION_INTEGRATED_10X_LIST"] ?? "").Split(','))
                    if (strVersion.Trim().Length > 0)
                        dictVersions[strVersion.Trim()] = strVersion.Trim();
                return dictVersions;
            }
        }

        private static bool Flag(string strKey)
        {
            // Only "true", in any letter case, counts as true; a missing key or any other text,
            // such as "1", gives false.
            return string.Equals(ConfigurationManager.AppSettings[strKey], "true", StringComparison.OrdinalIgnoreCase);
        }
    }
}
