/// <summary>The header line of a popup page, showing the page's title.</summary>
public partial class UserControls_PopupHeader : System.Web.UI.UserControl
{
}
