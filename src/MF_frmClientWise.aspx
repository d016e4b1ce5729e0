<%@ Page Language="C#" AutoEventWireup="true" Inherits="MF_frmClientWise" %>
<%@ Register Namespace="FTWebControl" Assembly="Site" TagPrefix="ft" %>
<%@ Register Src="~/UserControls/ClientIdUC.ascx" TagName="ClientIdUC" TagPrefix="uc" %>
<%@ Register Src="~/UserControls/DateTimePickerUC.ascx" TagName="DateTimePickerUC" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head>
<title><%= strTitle %></title>
<style>#divGrid { overflow: auto; } @media print { #divGrid { max-height: none !important; } }</style>
<script type="text/javascript">
function setDivHeight() {
    window.onload = window.onresize = function () {
        var divGrid = document.getElementById('divGrid');
        divGrid.style.maxHeight = (window.innerHeight - divGrid.offsetTop - 20) + 'px';
    };
}
// hdFilter tells a submit how the user left the advanced sections: "0" open, "1" collapsed.
function setFilter() {
    document.getElementById('hdFilter').value = document.getElementById('div3').style.display == 'none' ? '1' : '0';
}
function toggleAdvancedSearch() {
    var div3 = document.getElementById('div3');
    div3.style.display = document.getElementById('divFilter2').style.display = div3.style.display == 'none' ? '' : 'none';
    setFilter();
    return false;
}
</script>
</head>
<body>
<form id="frmClientWise" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<input type="hidden" id="hdnCurrDt" runat="server" />
<asp:HiddenField ID="hdFilter" runat="server" />
<h2><%= strTitle %></h2>
<ft:FTWebLinkButton ID="lnkAdvancedSearch" runat="server" Text="Advanced Search" OnClientClick="return toggleAdvancedSearch();" />
<div id="divClientId" runat="server" visible="false"><uc:ClientIdUC ID="ClientIdSearchUC" runat="server" /></div>
<div id="divFilter1" runat="server">
    <ft:FTWebLiteral ID="FTWebLiteral2" runat="server" Text="From Date" /> <uc:DateTimePickerUC ID="txtFromDate" runat="server" />
    <ft:FTWebLiteral ID="FTWebLiteral3" runat="server" Text="To Date" /> <uc:DateTimePickerUC ID="txtToDate" runat="server" />
</div>
<div id="div3" runat="server">
    <ft:FTWebLiteral ID="FTWebLiteral4" runat="server" Text="Type" />
    <asp:DropDownList ID="ddlSelectType" runat="server">
        <asp:ListItem Value="0" Text="All" /><asp:ListItem Value="DP" Text="Div. Payout" /><asp:ListItem Value="DR" Text="Dividend Reinvestment" />
    </asp:DropDownList>
    <ft:FTWebLiteral ID="FTWebLiteral1" runat="server" Text="Scheme Name" /> <asp:TextBox ID="txtSchemeName" runat="server" />
</div>
<div id="divFilter2" runat="server"><ft:FTWebLiteral ID="lblAMC" runat="server" Text="AMC" /> <asp:DropDownList ID="ddlAMCName" runat="server" /></div>
<ft:FTWebButton ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" />
<ft:FTWebButton ID="btnClear" runat="server" Text="Clear" OnClick="btnClear_Click" />
<asp:ImageButton ID="imgExcel" runat="server" AlternateText="Export to Excel" OnClick="imgExcel_Click" />
<asp:ImageButton ID="imgPrint" runat="server" AlternateText="Print" OnClientClick="window.print(); return false;" />
<asp:Label ID="lblMessage" runat="server" ForeColor="Red" />
<div id="divGrid">
<asp:GridView ID="grdDividendHistory" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10" EmptyDataText="No Records Found"
    OnPageIndexChanging="grdDividendHistory_PageIndexChanging" OnRowDataBound="grdDividendHistory_RowDataBound">
<Columns>
    <asp:BoundField DataField="sGroupId" HeaderText="GroupId" />
    <asp:BoundField DataField="sClientId" HeaderText="ClientId" />
    <asp:BoundField DataField="sAMCName" HeaderText="AMCName" />
    <asp:BoundField DataField="sSchemeName" HeaderText="SchemeName" />
    <asp:BoundField DataField="sTransactionType" HeaderText="TransactionType" />
    <asp:BoundField DataField="dDividendDate" HeaderText="DividendDate" />
    <asp:BoundField DataField="nNAV" HeaderText="NAV" DataFormatString="{0:0.0000}" />
    <asp:BoundField DataField="nUnits" HeaderText="Units" DataFormatString="{0:0.0000}" />
    <asp:BoundField DataField="nAmount" HeaderText="Amount" DataFormatString="{0:0.00}" />
</Columns>
</asp:GridView>
</div>
<script type="text/javascript">setFilter();</script>
</form>
</body>
</html>
