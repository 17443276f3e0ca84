/*
 * Formats an exception as one timestamped line naming the page, method and exception type,
 * optionally followed by the stack trace, and appends it to the log file.
 */
using System;
using System.IO;
using System.Web.Hosting;

namespace FT
{
    /// <summary>Appends exceptions to the error log file named by ERROR_LOG_PATH in Web.config.</summary>
    public static class ErrorLog
    {
        private static readonly object objLock = new object();

        public static void WriteLog(string strPage, string strMethod, bool bIncludeStackTrace, Exception ex)
        {
            string strLine = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + strPage + " " + strMethod + ": "
                + ex.GetType().Name + ": " + ex.Message + (bIncludeStackTrace ? Environment.NewLine + ex.StackTrace : "");
            // The lock serialises appends from concurrent requests in this process, so entries
            // don't interleave.
            lock (objLock)
            {
                File.AppendAllText(HostingEnvironment.MapPath(System.Configuration.ConfigurationManager.AppSettings["ERROR_LOG_PATH"]), strLine + Environment.NewLine);
            }
        }
    }
}
