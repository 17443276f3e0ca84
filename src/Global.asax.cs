namespace ASP
{
    /// <summary>The application class that the pages' ApplicationInstance casts to.</summary>
    public class global_asax : System.Web.HttpApplication
    {
    }
}
