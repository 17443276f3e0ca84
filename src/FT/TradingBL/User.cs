/*
 * Holds the signed-in user's identity, connection details, product rights and preferences as
 * settable properties. Also offers a lookup from user id to user code.
 */
using FT.GenericBL;

namespace FT.TradingBL
{
    /// <summary>The signed-in trading user, as the session holds it.</summary>
    public class User
    {
        public string UserId { get; set; }
        public string UserCode { get; set; }
        public UserInfo UserInfo { get; set; }
        public int LoginMode { get; set; }
        public string ManagerVersion { get; set; }
        /// <summary>Bit flags of the products the user may trade.</summary>
        public int ProductAllowedForUser { get; set; }
        public string SORPreference { get; set; }
        public string UserProduct { get; set; }
        public string UserReportProduct { get; set; }
        public bool InfoPagePrefered { get; set; }
        public bool BannedScripAlert { get; set; }
        public int UserOnlineMsgMode { get; set; }

        public static string GetUserCode(string strConnection, string strUserId)
        {
            // Gives null when no users row matches or its user_code is NULL.
            return (string)Db.Scalar(strConnection, "SELECT user_code FROM users WHERE user_id = @p0", strUserId);
        }
    }
}
