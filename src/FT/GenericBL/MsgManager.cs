/*
 * Looks up a message text by code, loading and parsing the XML file again on every call.
 */
using System.Linq;
using System.Web.Hosting;
using System.Xml.Linq;

namespace FT.GenericBL
{
    /// <summary>Message texts by code, from the site's App_Data/Messages.xml.</summary>
    public static class MsgManager
    {
        public static string GetMsgCodeValue(string strCode)
        {
            XDocument xdocMessages = XDocument.Load(HostingEnvironment.MapPath("~/App_Data/Messages.xml"));
            // The text of the first Message element whose Code attribute matches is returned; when
            // none matches, the code itself comes back.
            return xdocMessages.Root.Elements("Message").Where(m => (string)m.Attribute("Code") == strCode).Select(m => m.Value).FirstOrDefault() ?? strCode;
        }
    }
}
