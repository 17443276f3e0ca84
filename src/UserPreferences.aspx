<%@ Page Language="C#" AutoEventWireup="true" Inherits="UserPreferences" Title="User Preferences" %>
<%@ Register TagPrefix="uc" TagName="PopupHeader" Src="~/UserControls/PopupHeader.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>User Preferences</title>
    <script type="text/javascript">
        function ReloadOE() {
            if (window.opener && !window.opener.closed) window.opener.location.reload();
        }
        // Moves the selected columns from one list to the other; a default column ("|id|" in hdnDefSelColumns) stays assigned.
        function MoveColumns(strFrom, strTo) {
            var lstFrom = document.getElementById(strFrom), lstTo = document.getElementById(strTo);
            var strDefault = document.getElementById('hdnDefSelColumns').value;
            var arrOptions = Array.prototype.slice.call(lstFrom.options);
            for (var i = 0; i < arrOptions.length; i++)
                if (arrOptions[i].selected && strDefault.indexOf('|' + arrOptions[i].value + '|') < 0) lstTo.appendChild(arrOptions[i]);
        }
        // Moves the selected assigned column one place up (-1) or down (1).
        function MoveAssigned(intStep) {
            var lst = document.getElementById('lstAssignedColumns'), i = lst.selectedIndex;
            if (i >= 0 && i + intStep >= 0 && i + intStep < lst.options.length)
                lst.insertBefore(lst.options[intStep < 0 ? i : i + 1], lst.options[intStep < 0 ? i - 1 : i]);
            return false;
        }
        // Hands the assigned column ids, in list order, to btnColumnProfile_Click.
        function SaveColumns() {
            var arrIds = [], lst = document.getElementById('lstAssignedColumns');
            for (var i = 0; i < lst.options.length; i++) arrIds.push(lst.options[i].value);
            document.getElementById('hdnDefSelColumns').value = arrIds.join('|');
        }
    </script>
</head>
<body>
    <form id="frmUserPreferences" runat="server">
        <uc:PopupHeader ID="PopupHeader2" runat="server" />
        <div class="links">
            <FT:FTWebLinkButton ID="lnkMailPreference" runat="server" Text="Mail Preference" OnClick="lnkMailPreference_Click" />
            <FT:FTWebLinkButton ID="lnkColumnPreference" runat="server" Text="Column Preference" OnClick="lnkColumnPreference_Click" />
            <FT:FTWebLinkButton ID="lnkProductType" runat="server" Text="Product Preference" OnClick="lnkProductType_Click" />
            <FT:FTWebLinkButton ID="lnkOthers" runat="server" Text="Others" OnClick="lnkOthers_Click" />
            <FT:FTWebLinkButton ID="lnkOnlineMsgMode" runat="server" Text="Online Message Mode" OnClick="lnkOnlineMsgMode_Click" />
            <% if (strSORAllowed == "ON") { %>
            <FT:FTWebLinkButton ID="lnkSORPreference" runat="server" Text="SOR Preference" OnClick="lnkSORPreference_Click" />
            <% } if (strInfoPageView == "ON") { %>
            <FT:FTWebLinkButton ID="lnkInfoPreference" runat="server" OnClick="lnkInfoPreference_Click" />
            <% } %>
        </div>
        <FT:FTWebLiteral ID="FTWebLiteral17" runat="server" Text="<hr />" />
        <asp:MultiView ID="mvUserPreferences" runat="server">
            <asp:View ID="viewMailPreference" runat="server">
                <h3><FT:FTWebLiteral ID="FTWebLiteral1" runat="server" Text="Mail Type" /></h3>
                <asp:RadioButtonList ID="rdbMailtypeList" runat="server" />
                <FT:FTWebButton ID="btnMailPreference" runat="server" Text="Save" OnClick="btnMailPreference_Click" />
            </asp:View>
            <asp:View ID="viewColumnProfile" runat="server">
                <h3><FT:FTWebLiteral ID="FTWebLiteral2" runat="server" Text="Column Preference" /></h3>
                <FT:FTWebLabel ID="spnInitialSortBy" runat="server" Text="Report" />
                <asp:DropDownList ID="ddlProfile" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProfile_SelectedIndexChanged" />
                <table>
                    <tr>
                        <td><FT:FTWebLiteral ID="spnUnassignedColumns" runat="server" Text="Unassigned Columns" /></td>
                        <td></td>
                        <td><FT:FTWebLiteral ID="spnAssignedColumns" runat="server" Text="Assigned Columns" /></td>
                        <td></td>
                    </tr>
                    <tr>
                        <td><asp:ListBox ID="lstUnassignedColumns" runat="server" Rows="10" SelectionMode="Multiple" /></td>
                        <td>
                            <input type="button" id="btnAssign" value="&gt;" onclick="MoveColumns('lstUnassignedColumns', 'lstAssignedColumns');" /><br />
                            <input type="button" id="btnUnassign" value="&lt;" onclick="MoveColumns('lstAssignedColumns', 'lstUnassignedColumns');" />
                        </td>
                        <td><asp:ListBox ID="lstAssignedColumns" runat="server" Rows="10" SelectionMode="Multiple" /></td>
                        <td>
                            <FT:FTWebButton ID="btnUp" runat="server" Text="Up" OnClientClick="return MoveAssigned(-1);" /><br />
                            <FT:FTWebButton ID="btnDown" runat="server" Text="Down" OnClientClick="return MoveAssigned(1);" />
                        </td>
                    </tr>
                </table>
                <FT:FTWebLiteral ID="FTWebLiteral3" runat="server" Text="** Default columns stay assigned." /><br />
                <FT:FTWebButton ID="btnColumnProfile" runat="server" Text="Save" OnClientClick="SaveColumns();" OnClick="btnColumnProfile_Click" />
                <asp:Label ID="lblSave" runat="server" EnableViewState="false" />
                <input type="hidden" id="hdnDefSelColumns" runat="server" />
            </asp:View>
            <asp:View ID="viewProduct" runat="server">
                <h3><FT:FTWebLiteral ID="FTWebLiteral4" runat="server" Text="Default Product" /></h3>
                <FT:FTWebLiteral ID="FTWebLiteral5" runat="server" Text="Equity" />
                <asp:RadioButtonList ID="rdbProductList" runat="server" RepeatDirection="Horizontal" />
                <FT:FTWebLiteral ID="FTWebLiteral9" runat="server" Text="Derivatives" />
                <asp:RadioButtonList ID="rdbProdListDer" runat="server" RepeatDirection="Horizontal" />
                <FT:FTWebLiteral ID="FTWebLiteral6" runat="server" Text="Reports" />
                <asp:RadioButtonList ID="rdbProductListReports" runat="server" RepeatDirection="Horizontal" />
                <FT:FTWebButton ID="btnProduct" runat="server" Text="Save" OnClick="btnProduct_Click" />
                <asp:Label ID="lblSaveProduct" runat="server" EnableViewState="false" />
            </asp:View>
            <asp:View ID="viewSOR" runat="server">
                <h3><FT:FTWebLiteral ID="FTWebLiteral7" runat="server" Text="SOR Preference" /></h3>
                <FT:FTWebLiteral ID="FTWebLiteral8" runat="server" Text="Exchange" />
                <asp:RadioButtonList ID="rdbtnlstSOR" runat="server" RepeatDirection="Horizontal">
                    <asp:ListItem Value="NSE">NSE</asp:ListItem>
                    <asp:ListItem Value="BSE">BSE</asp:ListItem>
                </asp:RadioButtonList>
                <FT:FTWebButton ID="btnSOR" runat="server" Text="Save" OnClick="btnSOR_Click" />
            </asp:View>
            <asp:View ID="viewInfoPagePreference" runat="server">
                <h3><FT:FTWebLiteral ID="ftWebInfoPreference" runat="server" /></h3>
                <asp:Label ID="lblMessage" runat="server" EnableViewState="false" /><br />
                <FT:FTWebCheckBox ID="chkInfoDefault" runat="server" />
                <FT:FTWebButton ID="btnSaveInfoPref" runat="server" Text="Save" OnClick="btnSaveInfoPref_Click" />
            </asp:View>
            <asp:View ID="viewOthers" runat="server">
                <h3><FT:FTWebLiteral ID="FTWebLiteral10" runat="server" Text="Others" /></h3>
                <FT:FTWebLiteral ID="FTWebLiteral11" runat="server" Text="Banned Scrip Alert" />
                <asp:RadioButtonList ID="rdBannedScripAlert" runat="server" RepeatDirection="Horizontal">
                    <asp:ListItem Value="false">No</asp:ListItem>
                    <asp:ListItem Value="true">Yes</asp:ListItem>
                </asp:RadioButtonList>
                <FT:FTWebButton ID="btnSaveBannedScripAlert" runat="server" Text="Save" OnClick="btnSaveBannedScripAlert_Click" />
                <asp:Label ID="lblBanScripMessage" runat="server" EnableViewState="false" />
            </asp:View>
            <asp:View ID="vwOnlineMsg" runat="server">
                <h3><FT:FTWebLiteral ID="FTWebLiteral12" runat="server" Text="Online Message Mode" /></h3>
                <FT:FTWebLiteral ID="FTWebLiteral13" runat="server" Text="Show online messages as" />
                <asp:CheckBoxList ID="chklstOnlineMsgMode" runat="server" RepeatDirection="Horizontal" />
                <FT:FTWebButton ID="btnSaveOnlineMsgMode" runat="server" Text="Save" OnClick="btnSaveOnlineMsgMode_Click" />
                <asp:Label ID="lblOnlineMsgModeMsg" runat="server" EnableViewState="false" />
            </asp:View>
        </asp:MultiView>
    </form>
    <script type="text/javascript">
        // A column moved on the client is not a value its list was rendered with: post no selection, so event validation passes.
        var frmPreferences = document.getElementById('frmUserPreferences'), fnOnSubmit = frmPreferences.onsubmit;
        frmPreferences.onsubmit = function () {
            ['lstUnassignedColumns', 'lstAssignedColumns'].forEach(function (strId) {
                var lst = document.getElementById(strId);
                if (lst) lst.selectedIndex = -1;
            });
            return fnOnSubmit ? fnOnSubmit.apply(this, arguments) : true;
        };
    </script>
</body>
</html>
