/*
 * Exposes three appSettings values as raw strings, read again on each access; a missing key gives
 * null.
 */
using System.Configuration;

namespace FT
{
    /// <summary>The application's settings, from Web.config appSettings.</summary>
    public static class ConfigManager
    {
        public static string CONST_SOR_ALLOWED { get { return ConfigurationManager.AppSettings["CONST_SOR_ALLOWED"]; } }
        public static string QUICKINFOPAGE_VIEW { get { return ConfigurationManager.AppSettings["QUICKINFOPAGE_VIEW"]; } }
        public static string QUICKINFO_MENU { get { return ConfigurationManager.AppSettings["QUICKINFO_MENU"]; } }
    }
}
