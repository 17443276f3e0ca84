/*
 * Loads and saves one user's preferences. The constructor reads the mail type from the first
 * connection and the product fields from the second. The other methods each read or write a single
 * setting, several of them through Upsert. The info-page and banned-scrip methods take their
 * connection from the passed User's UserInfo, while the online-message methods use the profile
 * connection string from Web.config and this object's UserCode.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;

namespace FT.TradingBL
{
    /// <summary>A user's preferences: mail type in the order-management DB, the rest in the profile DB.</summary>
    public class UserPreferences
    {
        public string UserCode { get; set; }
        public string MailType { get; set; }
        public string Product { get; set; }
        public string ProductDer { get; set; }
        public string ReportProduct { get; set; }
        public bool isInfoPageDefault { get; set; }
        public int OnlineMsgMode { get; set; }

        public UserPreferences()
        {
        }

        public UserPreferences(string strODINConnection, string strOCConnection, string strUserCode)
        {
            UserCode = strUserCode;
            // Null when the user has no mail_preferences row.
            MailType = (string)Db.Scalar(strODINConnection, "SELECT mail_type FROM mail_preferences WHERE user_code = @p0", strUserCode);
            DataTable dt = Db.Table(strOCConnection, "SELECT product, product_der, report_product FROM user_preferences WHERE user_code = @p0", strUserCode);
            // Without a user_preferences row the three product properties stay null; a NULL column
            // also gives null through the as cast.
            if (dt.Rows.Count > 0)
            {
                Product = dt.Rows[0]["product"] as string;
                ProductDer = dt.Rows[0]["product_der"] as string;
                ReportProduct = dt.Rows[0]["report_product"] as string;
            }
        }

        public bool SaveUserMailPreferences(string strConnection)
        {
            return Upsert(strConnection, "mail_preferences", UserCode, "mail_type", MailType);
        }

        public bool SaveUserProductDetails(string strConnection)
        {
            return Upsert(strConnection, "user_preferences", UserCode, "product,product_der,report_product", Product, ProductDer, ReportProduct);
        }

        public bool SaveUserSORPreference(string strConnection, string strExchange)
        {
            // Updates an existing users row only, so it returns false when no row has this
            // UserCode.
            return Db.ExecuteOne(strConnection, "UPDATE users SET sor_preference = @p0 WHERE user_code = @p1", strExchange, UserCode);
        }

        public void GetInfoPagePreference(User objUser)
        {
            // true.Equals holds only for a boxed true, so a missing row, a NULL or false all give
            // false.
            isInfoPageDefault = true.Equals(Db.Scalar(objUser.UserInfo.OCProfileDBConString,
                "SELECT info_page_default FROM user_preferences WHERE user_code = @p0", objUser.UserCode));
        }

        public bool SaveInfoPagePreference(User objUser, bool bInfoPageDefault)
        {
            return Upsert(objUser.UserInfo.OCProfileDBConString, "user_preferences", objUser.UserCode, "info_page_default", bInfoPageDefault);
        }

        public bool GetBannedScripUserConfig(User objUser)
        {
            // Keyed on user_id, unlike the user_code reads elsewhere in this class.
            return true.Equals(Db.Scalar(objUser.UserInfo.OCProfileDBConString, "SELECT banned_scrip_alert FROM users WHERE user_id = @p0", objUser.UserId));
        }

        public bool SaveBannedScripUserConfig(User objUser, bool bBannedScripAlert, string strUserId)
        {
            // Updates the row of strUserId, not necessarily objUser's own; objUser supplies only
            // the connection.
            return Db.ExecuteOne(objUser.UserInfo.OCProfileDBConString, "UPDATE users SET banned_scrip_alert = @p0 WHERE user_id = @p1", bBannedScripAlert, strUserId);
        }

        public void GetOnlineMsgModePreference()
        {
            // Convert.ToInt32 turns the null from a missing row or a NULL column into 0.
            OnlineMsgMode = Convert.ToInt32(Db.Scalar(ProfileConnection, "SELECT online_msg_mode FROM user_preferences WHERE user_code = @p0", UserCode));
        }

        public bool SaveOnlineMsgModePreference()
        {
            return Upsert(ProfileConnection, "user_preferences", UserCode, "online_msg_mode", OnlineMsgMode);
        }

        /// <summary>
        /// Read on each access rather than taken from a User's UserInfo.
        /// </summary>
        private static string ProfileConnection
        {
            get { return ConfigurationManager.ConnectionStrings["OCProfileDBConString"].ConnectionString; }
        }

        /// <summary>Saves the named columns of the user's row, adding the row on its first save.</summary>
        private static bool Upsert(string strConnection, string strTable, string strUserCode, string strColumns, params object[] arrValues)
        {
            // Example: table user_preferences, code U and columns
            // product,product_der,report_product with values A, B, C give VALUES (@p0, @p1, @p2,
            // @p3) and SET product = EXCLUDED.product and so on, with U bound to @p0 and A, B, C
            // to @p1 to @p3.
            string[] arrColumns = strColumns.Split(',');
            // Table and column names are spliced into the SQL text, so only the fixed names passed
            // by this class belong there; values always go as parameters. ON CONFLICT (user_code)
            // needs a unique constraint on user_code. PostgreSQL counts an insert or an update as
            // one row, so ExecuteOne returns true in either case.
            return Db.ExecuteOne(strConnection, "INSERT INTO " + strTable + " (user_code, " + strColumns + ") VALUES (@p0"
                + string.Concat(arrColumns.Select((c, i) => ", @p" + (i + 1))) + ") ON CONFLICT (user_code) DO UPDATE SET "
                + string.Join(", ", arrColumns.Select(c => c + " = EXCLUDED." + c)), new object[] { strUserCode }.Concat(arrValues).ToArray());
        }
    }
}
