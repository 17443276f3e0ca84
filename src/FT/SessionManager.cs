using System.Web;

namespace FT
{
    /// <summary>What the ASP.NET session holds for the signed-in user.</summary>
    public static class SessionManager
    {
        public const string LOGGEDIN_USER_KEY = "LoggedinUser";

        public static FT.TradingBL.User GetLoggedinUser
        {
            get { return HttpContext.Current.Session[LOGGEDIN_USER_KEY] as FT.TradingBL.User; }
        }
    }
}
