namespace FT
{
    /// <summary>Base class of the application's pages.</summary>
    public class BasePage : System.Web.UI.Page
    {
    }
}
