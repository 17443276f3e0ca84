using System.Configuration;

namespace FT.GenericBL
{
    /// <summary>A user's connection details: the order-management and profile database connection strings from Web.config.</summary>
    public class UserInfo
    {
        public string OMConString { get; private set; }
        public string OCProfileDBConString { get; private set; }

        public UserInfo(string strUserId, string strPassword, bool bSingleInterfaceActive)
        {
            OMConString = ConfigurationManager.ConnectionStrings["OMConString"].ConnectionString;
            OCProfileDBConString = ConfigurationManager.ConnectionStrings["OCProfileDBConString"].ConnectionString;
        }
    }
}
