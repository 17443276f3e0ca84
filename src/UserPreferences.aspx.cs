/*
 * Code-behind for a page where a user views and saves trading preferences: mail type, report
 * column profiles, default product types, SOR exchange, info-page default, banned scrip alert and
 * online message mode. Page_Load runs on every request and resolves the connection strings and
 * user code. It takes them from a ClientID query value when one is present, otherwise from the
 * session user. On the first request it fills the dropdown and lists. Link handlers switch the
 * MultiView's active view, and two of them also load that view's data. Save handlers fill a
 * TradingBL.UserPreferences or Template object, save it, and on success copy the new value into
 * the session user. The load and save methods read fields that Page_Load sets, so it must run
 * before them, and exceptions are logged per method rather than shown.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Collections.Generic;

using FT;
using FT.TradingBL;
using FT.GenericBL;
using FT.Constant;

public partial class UserPreferences : FT.BasePage
{
    #region Declaration
    /// <summary>
    /// Static, so it is read once when the type is first used; every ErrorLog.WriteLog call in this
    /// class passes it along.
    /// </summary>
    private static bool bIncludeStackTrace = GenericConfigManager.EXCEPTION_STACKTRACE_STATUS;
    private string strUserId = string.Empty;
    /// <summary>
    /// User code that every load and save sends; Page_Load sets it on each request from either the
    /// ClientID or the session user, so it is empty before Page_Load runs.
    /// </summary>
    private string STR_USER_CODE = string.Empty;
    /// <summary>
    /// Connection string from UserInfo.OMConString, set in Page_Load; the mail-preference load and
    /// save use it.
    /// </summary>
    private string strODINConn = string.Empty;
    /// <summary>
    /// Connection string from UserInfo.OCProfileDBConString; it is passed into the UserPreferences
    /// object when mail and product details load, and it is used to look up the user code for a
    /// ClientID.
    /// </summary>
    private string strOCConn = string.Empty;
    /// <summary>
    /// Protected so the markup can read it; only the session-user branch of Page_Load sets it, so
    /// it stays empty when a ClientID is given.
    /// </summary>
    protected string strSORAllowed = string.Empty;
    /// <summary>
    /// Set from config on every request; the value "ON" relabels the info preference link.
    /// </summary>
    protected string strInfoPageView = string.Empty;
    /// <summary>
    /// Page instances are rebuilt per request, so this starts null on each request and each method
    /// fetches the session user into it when it needs it.
    /// </summary>
    private FT.TradingBL.User objUser;
    /// <summary>
    /// Copied from the session user's LoginMode for the markup; it stays 0 when a ClientID is
    /// given.
    /// </summary>
    protected int intGetLoginMode;
    #endregion Declaration
    #region Page Events
    /// <summary>
    /// Runs on postbacks too, because the click handlers depend on the connection and user-code
    /// fields it sets and those fields are not kept between requests.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            ddlProfile.Focus();

            // Clears the save-result labels so a message from an earlier postback is not shown
            // again; control events run after Load and can set them again.
            lblSave.Text = "";
            lblSaveProduct.Text = "";
            // With a ClientID the page works on that client instead of the session user and hides
            // the column and product links.
            if (Request.QueryString["ClientID"] != null)
            {
                lnkColumnPreference.Visible = false;
                lnkProductType.Visible = false;
                // Views are removed from the highest index down so each RemoveAt still hits the
                // view it meant. Removing 1 first would shift the view at 2 down to 1. The
                // original views 0, 3 and 4, and any past 5, remain in order.
                mvUserPreferences.Views.RemoveAt(5);
                mvUserPreferences.Views.RemoveAt(2);
                mvUserPreferences.Views.RemoveAt(1);
                mvUserPreferences.ActiveViewIndex = 0;

                string strUserID = string.Empty;
                if (Request.QueryString["ClientID"] != null)
                {
                    // Writes the client id into Session["UserID"], replacing any earlier value for
                    // this session.
                    Session["UserID"] = Convert.ToString(Request.QueryString["ClientID"]);
                    strUserID = Request.QueryString["ClientID"].ToString();
                }
                // Builds the client's UserInfo to get both connection strings; the user code is
                // then looked up in the profile database through the second one.
                FT.GenericBL.UserInfo objBLUserInfo = new UserInfo(strUserID, "", GenericConfigManager.SINGLEINTERFACE_ACTIVE_STATUS);
                strODINConn = objBLUserInfo.OMConString;
                strOCConn = objBLUserInfo.OCProfileDBConString;
                STR_USER_CODE = FT.TradingBL.User.GetUserCode(strOCConn, strUserID);
            }
            else
            {
                // Session-user path: connection strings, user code and login mode all come from
                // the logged-in user.
                if(objUser == null)
                    objUser = SessionManager.GetLoggedinUser;
                strODINConn = objUser.UserInfo.OMConString;
                strOCConn = objUser.UserInfo.OCProfileDBConString;
                STR_USER_CODE = objUser.UserCode;
                strSORAllowed = ConfigManager.CONST_SOR_ALLOWED;
                intGetLoginMode = objUser.LoginMode;
            }
            // Lists are filled only on the first request, which keeps items from being added twice
            // when list contents come back on a postback.
            if (!Page.IsPostBack)
            {
                FillReportDropDown();
                if (Request.QueryString["ClientID"] != null)
                {
                    // Client mode loads only the mail types; false skips the three product lists.
                    LoadMailProductsDetails(false);
                }
                else
                {
                    // Places these four views at indexes 0 to 3 in this order at the front of the
                    // collection.
                    mvUserPreferences.Views.AddAt(0, viewMailPreference);
                    mvUserPreferences.Views.AddAt(1, viewColumnProfile);
                    mvUserPreferences.Views.AddAt(2, viewProduct);
                    mvUserPreferences.Views.AddAt(3, vwOnlineMsg);
                    // Opens on the column profile view; index 0 of ddlProfile is Net Position
                    // (value "4"), so LoadColumnList first loads that profile.
                    mvUserPreferences.ActiveViewIndex = 1;                    
                    ddlProfile.SelectedIndex = 0;
                    LoadColumnList();
                    LoadMailProductsDetails(true);
                    LoadSORPreference();
                    LoadBannedScripConfig();
                }
            }
            lblMessage.Text = string.Empty;
            lblBanScripMessage.Text = string.Empty;
            lblOnlineMsgModeMsg.Text = string.Empty;
            // Read on each request; when it is "ON" the link text becomes the configured menu name
            // plus " Preference".
            strInfoPageView = ConfigManager.QUICKINFOPAGE_VIEW;
            if(strInfoPageView == "ON")
            {
                lnkInfoPreference.Text = ConfigManager.QUICKINFO_MENU + " Preference";
            }
            
        }
        catch (Exception ex)
        {
            // A failure is logged and the page renders with whatever was set before the exception.
            ErrorLog.WriteLog("UserPreferences.aspx", "Page_Load", bIncludeStackTrace, ex);
        }
    }
    /// <summary>
    /// Adds profiles in display order Net Position (4), Order Book (1), Trade Book (2) and, for
    /// some manager versions, Stock View (5). Values are parsed with Convert.ToInt16 as the column
    /// profile id, so they must stay numeric.
    /// </summary>
    private void FillReportDropDown()
    {
        try
        {
            ListItem lstNetPosition = new ListItem();
            lstNetPosition.Value = "4";
            lstNetPosition.Text = "Net Position";
            ddlProfile.Items.Add(lstNetPosition);

            ListItem lstOrder = new ListItem();
            lstOrder.Value = "1";
            lstOrder.Text = "Order Book";
            ddlProfile.Items.Add(lstOrder);

            ListItem lstTrade = new ListItem();
            lstTrade.Value = "2";
            lstTrade.Text = "Trade Book";
            ddlProfile.Items.Add(lstTrade);

            // Uses the session user even in ClientID mode, so the Stock View option follows the
            // logged-in user's manager version.
            if (objUser == null)
                objUser = SessionManager.GetLoggedinUser;
            // Adds Stock View when the version string equals the literal exactly or is a key of
            // the configured list; both checks are case-sensitive string matches.
            if (objUser.ManagerVersion == "9.1.0.5+" || GenericConfigManager.MANAGER_VERSION_INTEGRATED_10X_LIST.ContainsKey(objUser.ManagerVersion))
            {
                ListItem lstStockView = new ListItem();
                lstStockView.Value = "5";
                lstStockView.Text = "Stock View";
                ddlProfile.Items.Add(lstStockView);
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("UserPreferences.aspx", "FillReportDropDown", bIncludeStackTrace, ex);
        }
    }
    /// <summary>
    /// Builds the unassigned and assigned column list boxes for the selected profile, keeping the
    /// saved order, and writes the ids of default columns into hdnDefSelColumns. Template supplies
    /// the full column table and the saved '|'-separated id string.
    /// </summary>
    private void LoadColumnList()
    {
        try
        {
            if (objUser == null)
                objUser = SessionManager.GetLoggedinUser;

            // The profile id is the dropdown's value; the connection comes from the session user
            // while the user code can be the client's.
            FT.TradingBL.Template objReports = new Template(objUser.UserInfo.OCProfileDBConString, STR_USER_CODE, Convert.ToInt16(ddlProfile.SelectedValue.ToString()), false, false);
            DataTable dtColumn = objReports.CompleteColumnList;
            string strAssignedCol = objReports.AssignedColumns;
            // With SOR "OFF", RowFilter drops rows whose sColumnId is 424 or 5000, and ToTable
            // copies just the remaining rows into a new table.
            if (ConfigManager.CONST_SOR_ALLOWED == "OFF")
            {
                DataView dtColumnDataView = dtColumn.DefaultView;
                String sFilter = string.Empty;
                sFilter = "sColumnId not in ('424','5000')";
                dtColumnDataView.RowFilter = sFilter;
                dtColumn = dtColumnDataView.ToTable();
            }
            // With no column rows, neither list box is cleared and hdnDefSelColumns keeps its
            // earlier value.
            if (dtColumn.Rows.Count != 0)
            {
                List<string> lstAssignedColumnIds = new List<string>();
                ListItem lstAssignedColumn, lstUnassignedColumn;
                lstUnassignedColumns.Items.Clear();
                lstAssignedColumns.Items.Clear();
                // Seeds the assigned box with raw ids as placeholders in saved order; the row loop
                // below swaps each one for an item carrying the column name. Ids 424 and 5000 are
                // kept only when SOR is "ON".
                if (strAssignedCol.Trim().Length > 0)
                {
                    // For example "12|7" splits to "12" and "7", giving placeholders in that order
                    // and lstAssignedColumnIds ["12","7"].
                    String[] arrCol = strAssignedCol.Split('|');
                    for (int i = 0; i < arrCol.Length; i++)
                    {
                        if (arrCol[i].ToString().Trim() == "424" || arrCol[i].ToString().Trim() == "5000")
                        {
                            if (ConfigManager.CONST_SOR_ALLOWED == "ON")
                            {
                                lstAssignedColumnIds.Add(arrCol[i].ToString().Trim());
                                lstAssignedColumns.Items.Add(arrCol[i].ToString().Trim());
                            }
                        }
                        else
                        {
                            lstAssignedColumnIds.Add(arrCol[i].ToString().Trim());
                            lstAssignedColumns.Items.Add(arrCol[i].ToString().Trim());
                        }

                    }
                }
                // Reset so that only the default columns found in this pass are collected.
                hdnDefSelColumns.Value = "";
                for (int j = 0; j < dtColumn.Rows.Count; j++)
                {
                    lstUnassignedColumn = new ListItem();
                    lstUnassignedColumn.Text = dtColumn.Rows[j]["sColumnName"].ToString().Trim();
                    lstUnassignedColumn.Value = dtColumn.Rows[j]["sColumnId"].ToString().Trim();
                    //Selecting column with default value as False
                    if (dtColumn.Rows[j]["cIsDefault"].ToString().Trim().Equals("0"))
                    {
                        //Assigning values
                        if (lstAssignedColumnIds.Contains(dtColumn.Rows[j]["sColumnId"].ToString().Trim()))
                        {
                            // Removes the placeholder added from the id string, then inserts the
                            // named item at the id's saved position. Each swap keeps the count the
                            // same, so later positions stay aligned. With "12|7", row 7 turns
                            // ["12","7"] into ["12", name of 7].
                            lstAssignedColumns.Items.Remove(lstUnassignedColumn.Value);
                            lstAssignedColumns.Items.Insert(lstAssignedColumnIds.IndexOf(lstUnassignedColumn.Value),lstUnassignedColumn);
                        }
                        //Unassigning values
                        else
                        {
                            // Optional columns missing from the saved list go to the unassigned
                            // box in table order.
                            lstUnassignedColumns.Items.Add(lstUnassignedColumn);
                        }
                    }
                    //Selecting column with default value as True
                    else
                    {
                        lstAssignedColumn = new ListItem();
                        // Default columns are shown with a "** " prefix and always end up in the
                        // assigned box; their ids are also collected in the hidden field.
                        lstAssignedColumn.Text = "** " + lstUnassignedColumn.Text;
                        lstAssignedColumn.Value = lstUnassignedColumn.Value;
                        if (strAssignedCol.Trim().Length > 0)
                        {
                            //Assigning values
                            if (lstAssignedColumnIds.Contains(lstUnassignedColumn.Value))
                            {
                                // Same placeholder swap as for optional columns, but the item
                                // keeps the "** " prefixed text.
                                lstAssignedColumns.Items.Remove(lstAssignedColumn.Value);
                                lstAssignedColumns.Items.Insert(lstAssignedColumnIds.IndexOf(lstUnassignedColumn.Value), lstAssignedColumn);
                                
                            }
                            else
                            {
                                // A default column missing from the saved list is appended after
                                // the saved ones.
                                lstAssignedColumns.Items.Add(lstAssignedColumn);
                            }
                        }
                        else
                        {
                            // With no saved list, default columns are appended in table order.
                            lstAssignedColumns.Items.Add(lstAssignedColumn);
                        }

                        //Adding column with default vlaue as True
                        hdnDefSelColumns.Value = hdnDefSelColumns.Value + lstUnassignedColumn.Value + "|";
                    }
                }
                // The leading '|' wraps every id in pipes: defaults 3 and 8 give "3|8|", which
                // becomes "|3|8|". With no defaults the value is just "|". btnColumnProfile_Click
                // saves this field's posted value.
                hdnDefSelColumns.Value = "|" + hdnDefSelColumns.Value;

            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("UserPreferences.aspx", "LoadColumnList", bIncludeStackTrace, ex);
        }
    }
    /// <summary>
    /// Fills the mail-type radio list and, when bLoadProduct is true, the order, derivative and
    /// report product lists. Each product option is gated by bits of the user's allowed-products
    /// value, and the stored choices are selected.
    /// </summary>
    private void LoadMailProductsDetails(bool bLoadProduct)
    {
        try
        {
            // MailType, Product, ProductDer and ReportProduct read below come from this object
            // built for the current user code.
            FT.TradingBL.UserPreferences objBLUserPref = new FT.TradingBL.UserPreferences(strODINConn, strOCConn, STR_USER_CODE);

            string strDerivativeDefault = string.Empty;
            string strMarginDefault = string.Empty;
            string strMTFDefault = string.Empty;
            string strPMLAD = string.Empty;
            string strProductDefault = string.Empty;
            ListItem lstMailType = null;
            string strValue = string.Empty;
            DataTable dt = CommonMethods.GetMailType();
            if (objUser == null)
                objUser = SessionManager.GetLoggedinUser;
            // Items are appended without clearing; the item whose value equals the stored MailType
            // is selected, and if none match nothing is selected.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                lstMailType = new ListItem();

                strValue = dt.Rows[i]["Value"].ToString();
                lstMailType.Text = dt.Rows[i]["Text"].ToString();
                lstMailType.Value = strValue;
                rdbMailtypeList.Items.Add(lstMailType);
                if (strValue.Equals(objBLUserPref.MailType))
                {
                    rdbMailtypeList.Items[rdbMailtypeList.Items.Count - 1].Selected = true;
                }
            }

            if (bLoadProduct)
            {
                int sDefaultProductType = 0;
                int sReportProductType = 0;
                int sDefaultDerProductType = 0;
                ListItem lstProdType = null;
                ListItem lstReportProdType = null;
                ListItem lstDerProdType = null;
                string strProductTypeText = string.Empty;
                string strProductType = string.Empty;                

                DataTable dtPrdType = CommonMethods.GetProductTypeForPref(objUser.ManagerVersion);
                // GetBytes followed by BitArray makes bit i equal (value >> i) & 1 on a
                // little-endian machine. A value of 512 (1 << 9) sets only bit 9, so
                // strMarginDefault becomes "True".
                byte[] val = BitConverter.GetBytes(objUser.ProductAllowedForUser);
                BitArray arrBits = new BitArray(val);
                // Only bits 9, 28, 4, 26 and 17 are read; each becomes "True" or "False" through
                // bool.ToString and is later compared after ToUpper.
                for (int i = 0; i < arrBits.Length; i++)
                {
                    if (i == 9)
                        strMarginDefault = arrBits[i].ToString();
                    else if (i == 28)
                        strProductDefault = arrBits[i].ToString();
                    else if (i == 4)
                        strDerivativeDefault = arrBits[i].ToString();
                    else if (i == 26)
                        strMTFDefault = arrBits[i].ToString();
                    else if (i == 17)
                        strPMLAD = arrBits[i].ToString();
                }
                // One pass over the product table feeds all three radio lists, and each list
                // decides per row whether to take it.
                for (int j = 0; j < dtPrdType.Rows.Count; j++)
                {
                    strProductType = dtPrdType.Rows[j]["Value"].ToString();
                    // Rows with value AM or AD go into none of the three lists.
                    if (!strProductType.Equals("AM") && !strProductType.Equals("AD"))//this is done for not to display auction in inflo pref
                    {
                        strProductTypeText = dtPrdType.Rows[j]["Text"].ToString();
                        // The order list skips row 0 and the four margin/intraday and
                        // delivery/carryforward texts. Margin is always added. Delivery needs bit
                        // 9, MTF bit 4, PTST bit 26 and MP bit 17. Any other text is not added.
                        if (!(strProductTypeText.Equals("MARGIN/INTRADAY")
                            || strProductTypeText.Equals("DELIVERY/CARRYFORWARD")
                            || strProductTypeText.Equals(Constants.C_S_PRODUCTTYPE_INTRADAY_TEXT)
                            || strProductTypeText.Equals(Constants.C_S_PRODUCTTYPE_CARRYFORWARD_TEXT)) && j != 0)
                        {
                            lstProdType = new ListItem();
                            lstProdType.Text = strProductTypeText;
                            lstProdType.Value = strProductType;

                            if (strProductTypeText == Constants.C_S_PRODUCTTYPE_MARGIN_TEXT)
                            {
                                rdbProductList.Items.Add(lstProdType);
                            }
                             else if (strProductTypeText == Constants.C_S_PRODUCTTYPE_DELIVERY_TEXT)
                            {
                                if (strMarginDefault.ToUpper() == "TRUE")
                                {
                                    rdbProductList.Items.Add(lstProdType);
                                }
                            }
                            else if (strProductTypeText == Constants.C_S_PRODUCTTYPE_MTF_TEXT)
                            {
                                if (strDerivativeDefault.ToUpper() == "TRUE")
                                {
                                    rdbProductList.Items.Add(lstProdType);
                                }
                            }
                            else if (strProductTypeText == Constants.C_S_PRODUCTTYPE_PTST_TEXT)
                            {
                                if (strMTFDefault.ToUpper() == "TRUE")
                                {
                                    rdbProductList.Items.Add(lstProdType);
                                }
                            }
                            else if (strProductTypeText == Constants.C_S_PRODUCTTYPE_MP_TEXT)
                            {
                                if (strPMLAD.ToUpper() == "TRUE")
                                {
                                    rdbProductList.Items.Add(lstProdType);
                                }
                            }
                            // When the row's value equals the stored Product and an item with its
                            // display text exists, Count - 1 is recorded, which is the index of
                            // the last item added so far.
                            if (strProductType.Equals(objBLUserPref.Product))
                            {
                                // GetProductType turns the stored code into display text; if no
                                // item has that text, FindByText returns null and the index stays
                                // 0.
                                ListItem li=rdbProductList.Items.FindByText(GetProductType(objBLUserPref.Product));
                                if (li!=null)
                                    sDefaultProductType = rdbProductList.Items.Count - 1;
                            }
                        }
                        // The report list takes each non-auction row whose text is not margin,
                        // delivery, intraday or carryforward, and row 0 is included here.
                        if (!(strProductTypeText.Equals(Constants.C_S_PRODUCTTYPE_MARGIN_TEXT) ||
                            strProductTypeText.Equals(Constants.C_S_PRODUCTTYPE_DELIVERY_TEXT) ||
                            strProductTypeText.Equals(Constants.C_S_PRODUCTTYPE_INTRADAY_TEXT) ||
                            strProductTypeText.Equals(Constants.C_S_PRODUCTTYPE_CARRYFORWARD_TEXT)))
                        {
                            lstReportProdType = new ListItem();
                            lstReportProdType.Text = strProductTypeText;
                            lstReportProdType.Value = strProductType;
                            rdbProductListReports.Items.Add(lstReportProdType);
                            if (strProductType.Equals(objBLUserPref.ReportProduct))
                            {
                                sReportProductType = rdbProductListReports.Items.Count - 1;
                            }
                        }

                        // The derivative list always takes carryforward; intraday needs bit 28 and
                        // MP needs bit 17.
                        if (strProductTypeText.Equals(Constants.C_S_PRODUCTTYPE_INTRADAY_TEXT) ||
                            strProductTypeText.Equals(Constants.C_S_PRODUCTTYPE_CARRYFORWARD_TEXT)
                            || strProductTypeText.Equals(Constants.C_S_PRODUCTTYPE_MP_TEXT))
                        {
                            lstDerProdType = new ListItem();
                            lstDerProdType.Text = strProductTypeText;
                            lstDerProdType.Value = strProductType;
                            if (strProductTypeText == Constants.C_S_PRODUCTTYPE_CARRYFORWARD_TEXT)
                            {
                                rdbProdListDer.Items.Add(lstDerProdType);
                            }
                            else if (strProductTypeText == Constants.C_S_PRODUCTTYPE_INTRADAY_TEXT)
                            {
                                if (strProductDefault.ToUpper() == "TRUE")
                                {
                                    rdbProdListDer.Items.Add(lstDerProdType);
                                }
                            }
                            else if (strProductTypeText == Constants.C_S_PRODUCTTYPE_MP_TEXT)
                            {
                                if (strPMLAD.ToUpper() == "TRUE")
                                {
                                    rdbProdListDer.Items.Add(lstDerProdType);
                                }
                            }
                            // Contains compares with the item just built, so the index is recorded
                            // only when that row was actually added.
                            if (strProductType.Equals(objBLUserPref.ProductDer) && rdbProdListDer.Items.Contains(lstDerProdType))
                            {
                                    sDefaultDerProductType = rdbProdListDer.Items.Count - 1;
                            }
                        }
                    }

                }
                lstProdType = null;
                lstReportProdType = null;
                lstDerProdType = null;

                // When no stored value matched, the first item of each list is selected. An empty
                // list throws here, the exception is logged, and the lists after it stay
                // unselected.
                rdbProductList.Items[sDefaultProductType].Selected = true;
                rdbProductListReports.Items[sReportProductType].Selected = true;
                rdbProdListDer.Items[sDefaultDerProductType].Selected = true;
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("UserPreferences.aspx", "LoadMailProductsDetails", bIncludeStackTrace, ex);
        }
    }
    #endregion Page Events

    #region Control Events
    protected void lnkColumnPreference_Click(object sender, EventArgs e)
    {
        try
        {
            // Switches views only; the column lists keep what was loaded earlier.
            mvUserPreferences.ActiveViewIndex = 1;
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("UserPreferences.aspx", "lnkColumnPreference_Click", bIncludeStackTrace, ex);
        }
    }

    protected void lnkMailPreference_Click(object sender, EventArgs e)
    {
        try
        {
            // Switches to the mail view without reloading its list.
            mvUserPreferences.ActiveViewIndex = 0;
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("UserPreferences.aspx", "lnkMailPreference_Click", bIncludeStackTrace, ex);
        }
    }
    protected void lnkProductType_Click(object sender, EventArgs e)
    {
        try
        {
            // Switches to the product view without reloading the three product lists.
            mvUserPreferences.ActiveViewIndex = 2;
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("UserPreferences.aspx", "lnkProductType_Click", bIncludeStackTrace, ex);
        }
    }
    protected void lnkOthers_Click(object sender, EventArgs e)
    {
        try
        {
            // Switches views only and loads no data.
            mvUserPreferences.ActiveViewIndex = 5;
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("UserPreferences.aspx", "lnkOthers_Click", bIncludeStackTrace, ex);
        }
    }
    
    /// <summary>
    /// Maps the two mail radio items to a code and saves it with the OMConString connection; no
    /// result message is shown.
    /// </summary>
    protected void btnMailPreference_Click(object sender, EventArgs e)
    {
        try
        {
            FT.TradingBL.UserPreferences objBLUserPref = new FT.TradingBL.UserPreferences();
            objBLUserPref.UserCode = STR_USER_CODE;
            // Item 0 alone gives "2" and item 1 alone gives "3"; otherwise MailType is not
            // assigned before the save. Fewer than two items throws, and the exception is logged.
            if (rdbMailtypeList.Items[0].Selected && !rdbMailtypeList.Items[1].Selected)
            {
                objBLUserPref.MailType = "2";
            }
            else if (!rdbMailtypeList.Items[0].Selected && rdbMailtypeList.Items[1].Selected)
            {
                objBLUserPref.MailType = "3";
            }
            objBLUserPref.SaveUserMailPreferences(strODINConn);
            
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("UserPreferences.aspx", "btnMailPreference_Click", bIncludeStackTrace, ex);
        }

    }
    /// <summary>
    /// Takes the first selected item of each of the three product lists; a list with no selection
    /// leaves its property unassigned before the save.
    /// </summary>
    protected void btnProduct_Click(object sender, EventArgs e)
    {
        try
        {
            if (objUser == null)
                objUser = SessionManager.GetLoggedinUser;
            FT.TradingBL.UserPreferences objBLUserPref = new FT.TradingBL.UserPreferences();
            objBLUserPref.UserCode = STR_USER_CODE;
            for (int intProduct = 0; intProduct < rdbProductList.Items.Count; intProduct++)
            {
                if (rdbProductList.Items[intProduct].Selected)
                {
                    objBLUserPref.Product = rdbProductList.Items[intProduct].Value.Trim();
                    break;
                }
            }
            for (int intProduct = 0; intProduct < rdbProdListDer.Items.Count; intProduct++)
            {
                if (rdbProdListDer.Items[intProduct].Selected)
                {
                    objBLUserPref.ProductDer = rdbProdListDer.Items[intProduct].Value.Trim();
                    break;
                }
            }
            for (int intProduct = 0; intProduct < rdbProductListReports.Items.Count; intProduct++)
            {
                if (rdbProductListReports.Items[intProduct].Selected)
                {
                    objBLUserPref.ReportProduct = rdbProductListReports.Items[intProduct].Value.Trim();
                    break;
                }
            }
            // Saves through the session user's profile connection, even when the page was opened
            // with a ClientID.
            bool success = objBLUserPref.SaveUserProductDetails(objUser.UserInfo.OCProfileDBConString);
            if (success)
            {
                // Only Product and ReportProduct are copied into the session user, and only when
                // the save succeeds.
                SessionManager.GetLoggedinUser.UserProduct = objBLUserPref.Product;
                SessionManager.GetLoggedinUser.UserReportProduct = objBLUserPref.ReportProduct;
                lblSaveProduct.Text = "Details saved successfully";
            }
            // Registers a call to the client function ReloadOE() whether or not the save
            // succeeded.
            ClientScript.RegisterClientScriptBlock(this.GetType(), "", "<script language=javascript>ReloadOE();</script>");
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("UserPreferences.aspx", "btnProduct_Click", bIncludeStackTrace, ex);
        }
    }
    /// <summary>
    /// Rebuilds both column lists for the newly chosen profile.
    /// </summary>
    protected void ddlProfile_SelectedIndexChanged(object sender, EventArgs e)
    {
        LoadColumnList();
    }
    /// <summary>
    /// Saves the hidden field as the selected profile's assigned columns, then reloads the lists so
    /// they show what is stored; the message appears only on success.
    /// </summary>
    protected void btnColumnProfile_Click(object sender, EventArgs e)
    {
        try
        {

            if (objUser == null)
                objUser = SessionManager.GetLoggedinUser;

            FT.TradingBL.Template objReport = new Template();
            objReport.UserCode = STR_USER_CODE;
            objReport.ColumnProfileID = Convert.ToInt16(ddlProfile.SelectedValue.ToString());
            // The posted hidden value, trimmed, becomes AssignedColumns; LoadColumnList writes it
            // in the "|id|id|" form.
            objReport.AssignedColumns = hdnDefSelColumns.Value.ToString().Trim();

            bool success = objReport.SaveReportDetails(objUser.UserInfo.OCProfileDBConString);

            // The reload runs whether or not the save succeeded.
            LoadColumnList();

            if (success)
            {
                lblSave.Text = "Details saved successfully";
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("UserPreferences.aspx", "btnColumnProfile_Click", bIncludeStackTrace, ex);
        }

    }

    protected void lnkSORPreference_Click(object sender, EventArgs e)
    {
        try
        {
            // Switches to view 3 without reloading the SOR choice.
            mvUserPreferences.ActiveViewIndex = 3;
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("UserPreferences.aspx", "lnkSORPreference_Click", bIncludeStackTrace, ex);
        }
    }
    /// <summary>
    /// Method to load SOR preference
    /// </summary>
    public void LoadSORPreference()
    {
        try
        {
            string strSORPreference = string.Empty;
            if (objUser == null)
                objUser = SessionManager.GetLoggedinUser;
            // Exactly "NSE" selects item 0 and exactly "BSE" selects item 1; any other value,
            // including empty, leaves the selection unchanged.
            strSORPreference = objUser.SORPreference;

            if (strSORPreference == "NSE")
            {
                rdbtnlstSOR.Items[0].Selected = true;
            }
            else if (strSORPreference == "BSE")
            {
                rdbtnlstSOR.Items[1].Selected = true;
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("UserPreferences.aspx", "LoadSORPreference", bIncludeStackTrace, ex);
        }
    }

    /// <summary>
    /// Method to load InfoPage preference
    /// </summary>
    public void LoadInfoPagePreference()
    {
        try
        {
            // Both labels are built from the configured menu name.
            ftWebInfoPreference.Text = ConfigManager.QUICKINFO_MENU + " Preference";
            chkInfoDefault.Text = "Set " + ConfigManager.QUICKINFO_MENU + " as default";
            FT.TradingBL.UserPreferences objBLUserPref = new FT.TradingBL.UserPreferences();
            if (objUser == null)
                objUser = SessionManager.GetLoggedinUser;
            // The stored preference must be fetched first, because isInfoPageDefault is read from
            // the same object right after.
            objBLUserPref.GetInfoPagePreference(objUser);
            chkInfoDefault.Checked = objBLUserPref.isInfoPageDefault;
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("UserPreferences.aspx", "LoadInfoPagePreference", bIncludeStackTrace, ex);
        }
    }
    /// <summary>
    /// Method to load banned scrip alert preference
    /// </summary>
    public void LoadBannedScripConfig()
    {
        try
        {
            
            FT.TradingBL.UserPreferences objBLUserPref = new FT.TradingBL.UserPreferences();
            if (objUser == null)
                objUser = SessionManager.GetLoggedinUser;
            // true selects item 1 and false selects item 0; btnSaveBannedScripAlert_Click reads
            // the same mapping back.
            bool isBannedScripUserConfig = objBLUserPref.GetBannedScripUserConfig(objUser);
            if (isBannedScripUserConfig)
            {
                rdBannedScripAlert.Items[1].Selected = true;
               
            }
            else
            {
                rdBannedScripAlert.Items[0].Selected = true;
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("UserPreferences.aspx", "LoadBannedScripConfig", bIncludeStackTrace, ex);
        }
    }
    #endregion Control Events

    protected void btnSOR_Click(object sender, EventArgs e)
    {
        try
        {
            string strSORPreference = string.Empty;
            if (objUser == null)
                objUser = SessionManager.GetLoggedinUser;
            FT.TradingBL.UserPreferences objBLUserPref = new FT.TradingBL.UserPreferences();
            objBLUserPref.UserCode = STR_USER_CODE;
            // Takes the first selected item's value; with none selected, an empty string is saved.
            for (int intProduct = 0; intProduct < rdbtnlstSOR.Items.Count; intProduct++)
            {
                if (rdbtnlstSOR.Items[intProduct].Selected)
                {
                    strSORPreference = rdbtnlstSOR.Items[intProduct].Value.Trim();
                    break;
                }
            }
            bool success = objBLUserPref.SaveUserSORPreference(objUser.UserInfo.OCProfileDBConString, strSORPreference);
            if (success)
            {
                // The session user is updated only on success, and no message label is set.
                SessionManager.GetLoggedinUser.SORPreference = strSORPreference;                
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("UserPreferences.aspx", "btnProduct_Click", bIncludeStackTrace, ex);
        }
    }

    protected void btnSaveInfoPref_Click(object sender, EventArgs e)
    {
        // Declared outside the try so that an exception still falls through to the failure message
        // below.
        bool blnSuccess = false;
        try
        {
            FT.TradingBL.UserPreferences objBLUserPref = new FT.TradingBL.UserPreferences();
            if (objUser == null)
                objUser = SessionManager.GetLoggedinUser;
            blnSuccess = objBLUserPref.SaveInfoPagePreference(objUser, chkInfoDefault.Checked);
            if (blnSuccess)
                objUser.InfoPagePrefered = chkInfoDefault.Checked;
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("UserPreferences.aspx", "btnSaveInfoPref_Click", bIncludeStackTrace, ex);
        }
        // Success shows message UP01 with class tcB; failure or an exception shows UP02 with class
        // tcR.
        if (blnSuccess)
        {
            lblMessage.CssClass = "tcB";
            lblMessage.Text = FT.GenericBL.MsgManager.GetMsgCodeValue("UP01");
        }
        else
        {
            lblMessage.CssClass = "tcR";
            lblMessage.Text = FT.GenericBL.MsgManager.GetMsgCodeValue("UP02");
        }
    }
    protected void btnSaveBannedScripAlert_Click(object sender, EventArgs e)
    {
        bool blnSuccess = false;
        try
        {
            FT.TradingBL.UserPreferences objBLUserPref = new FT.TradingBL.UserPreferences();
            if (objUser == null)
                objUser = SessionManager.GetLoggedinUser;
            bool isUserConfig = false;
            // Item 1 means true and item 0 means false, matching LoadBannedScripConfig.
            if (rdBannedScripAlert.Items[1].Selected)
            {
                isUserConfig = true;
            }
            else

            {
                isUserConfig = false;
            }
            // Passes the user object and its UserId; the session flag changes only on success.
            blnSuccess = objBLUserPref.SaveBannedScripUserConfig(objUser, isUserConfig,objUser.UserId);
            if (blnSuccess)
                objUser.BannedScripAlert = isUserConfig;
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("UserPreferences.aspx", "btnSaveInfoPref_Click", bIncludeStackTrace, ex);
        }
        // Same UP01/UP02 outcome display as the info-page save, on its own label.
        if (blnSuccess)
        {
            lblBanScripMessage.CssClass = "tcB";
            lblBanScripMessage.Text = FT.GenericBL.MsgManager.GetMsgCodeValue("UP01");
        }
        else
        {
            lblBanScripMessage.CssClass = "tcR";
            lblBanScripMessage.Text = FT.GenericBL.MsgManager.GetMsgCodeValue("UP02");
        }
    }

    protected void lnkInfoPreference_Click(object sender, EventArgs e)
    {
        try
        {
            // Loads the stored preference on every click, so the checkbox shows the saved value
            // rather than the posted one.
            mvUserPreferences.ActiveViewIndex = 4;
            LoadInfoPagePreference();
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("UserPreferences.aspx", "btnSaveInfoPref_Click", bIncludeStackTrace, ex);
        }
    }

    /// <summary>
    /// Maps a stored product code to its display text for the FindByText lookup in
    /// LoadMailProductsDetails: M, D, MF, MP and PT are mapped. Any other code, including null,
    /// returns a single space.
    /// </summary>
    private string GetProductType(string strProductType)
    {
        try
        {
            string strPType = "";
            if (strProductType == "M")
            {
                strPType = Constants.C_S_PRODUCTTYPE_MARGIN_TEXT;
            }
            else if (strProductType == "D")
            {
                strPType = Constants.C_S_PRODUCTTYPE_DELIVERY_TEXT;
            }
            else if (strProductType == "MF")
            {
                strPType = Constants.C_S_PRODUCTTYPE_MTF_TEXT;
            }
            else if (strProductType == "MP")
            {
                strPType = Constants.C_S_PRODUCTTYPE_MP_TEXT;
            }
            else if (strProductType == "PT")
            {
                strPType = Constants.C_S_PRODUCTTYPE_PTST_TEXT;
            }
            else
            {
                strPType = " ";
            }
            return strPType;

        }
        catch
        {
            return "";
        }
    }

    #region OnlineMessgeMode
    private void BindOnlineMsgMode()
    {
        // Clearing first lets the list be rebuilt on every link click without duplicates; its
        // single item's value is POPUP's integer as a string.
        chklstOnlineMsgMode.Items.Clear();
        chklstOnlineMsgMode.Items.Add(new ListItem("Pop Up", Convert.ToInt32(OnlineMsgMode.POPUP).ToString()));

        // Must run after the item is added, because it selects by that item's value.
        GetOnlineMsgMode();
    }
    private void GetOnlineMsgMode()
    {
        try
        {
            FT.TradingBL.UserPreferences objUserPref = new FT.TradingBL.UserPreferences();
            objUserPref.UserCode = STR_USER_CODE;
            objUserPref.GetOnlineMsgModePreference();
            // Only a stored value exactly equal to POPUP checks the item; 0 or any other value
            // leaves it unchecked.
            if (objUserPref.OnlineMsgMode == Convert.ToInt32(OnlineMsgMode.POPUP))
            {
                chklstOnlineMsgMode.SelectedValue = Convert.ToInt32(OnlineMsgMode.POPUP).ToString();
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("UserPreferences.aspx", "GetOnlineMsgMode", bIncludeStackTrace, ex);
        }
    }
    protected void lnkOnlineMsgMode_Click(object sender, EventArgs e)
    {
        try
        {
            // Switches to view 6 and rebuilds the list on each click.
            mvUserPreferences.ActiveViewIndex = 6;
            BindOnlineMsgMode();
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("UserPreferences.aspx", "btnSaveInfoPref_Click", bIncludeStackTrace, ex);
        }
    }
    private bool SaveOnlineMsgMode()
    {
        bool blnSuccess = false;
        try
        {
            FT.TradingBL.UserPreferences objUserPref = new FT.TradingBL.UserPreferences();
            objUserPref.UserCode = STR_USER_CODE;
            int intOnlineMode = 0;
            // The mode is the sum of the selected items' values: with only Pop Up checked it
            // equals POPUP's integer, and with nothing checked it is 0.
            foreach (ListItem li in chklstOnlineMsgMode.Items)
            {
                if (li.Selected)
                {
                    intOnlineMode += Convert.ToInt32(li.Value);
                }
            }
            objUserPref.OnlineMsgMode = intOnlineMode;
            blnSuccess = objUserPref.SaveOnlineMsgModePreference();
            // The session user gets the new mode only when the save succeeds.
            if (blnSuccess)
                SessionManager.GetLoggedinUser.UserOnlineMsgMode = intOnlineMode;
        }
        catch (Exception ex)
        {
            // An exception counts as a failed save, so the caller shows the failure message.
            blnSuccess = false;
            ErrorLog.WriteLog("UserPreferences.aspx", "SaveOnlineMsgMode", bIncludeStackTrace, ex);
        }

        return blnSuccess;
    }

    protected void btnSaveOnlineMsgMode_Click(object sender, EventArgs e)
    {
        try
        {
            // UP01 with class tcB on success; UP02 with class tcR when the save fails or throws.
            bool blnSucess = SaveOnlineMsgMode();
            if (blnSucess)
            {
                lblOnlineMsgModeMsg.CssClass = "tcB";
                lblOnlineMsgModeMsg.Text = FT.GenericBL.MsgManager.GetMsgCodeValue("UP01");
            }
            else
            {
                lblOnlineMsgModeMsg.CssClass = "tcR";
                lblOnlineMsgModeMsg.Text = FT.GenericBL.MsgManager.GetMsgCodeValue("UP02");
            }

        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("UserPreferences.aspx", "btnSaveOnlineMsgMode_Click", bIncludeStackTrace, ex);
        }
    }
    #endregion
}
