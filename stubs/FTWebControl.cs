// Stand-in for the maker's FTWebControl control library, which is not available here:
// each control is the standard ASP.NET control that its name extends.
namespace FTWebControl
{
    public class FTWebButton : System.Web.UI.WebControls.Button { }
    public class FTWebLinkButton : System.Web.UI.WebControls.LinkButton { }
    public class FTWebLabel : System.Web.UI.WebControls.Label { }
    public class FTWebLiteral : System.Web.UI.WebControls.Literal { }
    public class FTWebCheckBox : System.Web.UI.WebControls.CheckBox { }
}
