// Stand-in for the trading server's sign-in, which is not rebuilt here: /SignIn.axd?UserId=U1 signs in
// a user of the users table without a password, puts the FT.TradingBL.User where SessionManager.GetLoggedinUser
// reads it and redirects to UserPreferences.aspx. An unknown user is refused and leaves no user in the session.
using System.Data;
using System.Web;
using System.Web.SessionState;
using FT.GenericBL;
using FT.TradingBL;

namespace FT
{
    public class SignInHandler : IHttpHandler, IRequiresSessionState
    {
        public bool IsReusable { get { return true; } }

        public void ProcessRequest(HttpContext context)
        {
            context.Session.Remove(SessionManager.LOGGEDIN_USER_KEY);
            string strUserId = context.Request.QueryString["UserId"];
            UserInfo objUserInfo = new UserInfo(strUserId, "", GenericConfigManager.SINGLEINTERFACE_ACTIVE_STATUS);
            DataTable dt = Db.Table(objUserInfo.OCProfileDBConString,
                "SELECT user_code, manager_version, products_allowed, login_mode, sor_preference FROM users WHERE user_id = @p0", strUserId);
            if (dt.Rows.Count == 0)
            {
                context.Response.StatusCode = 403;
                context.Response.Write("Unknown user");
                return;
            }
            DataRow row = dt.Rows[0];
            context.Session[SessionManager.LOGGEDIN_USER_KEY] = new User
            {
                UserId = strUserId,
                UserCode = (string)row["user_code"],
                UserInfo = objUserInfo,
                ManagerVersion = (string)row["manager_version"],
                ProductAllowedForUser = (int)row["products_allowed"],
                LoginMode = (int)row["login_mode"],
                SORPreference = row["sor_preference"] as string
            };
            context.Response.Redirect("~/UserPreferences.aspx");
        }
    }
}
