<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" AutoEventWireup="true" CodeBehind="TA_UI_Report_ZohoWorkModeBypass.aspx.cs" Inherits="Reports_TA_UI_Report_ZohoWorkModeBypass" Title="Zoho Work Mode Bypass" %>
<asp:Content ID="Content1" ContentPlaceHolderID="BodyContentPH" runat="server">
    <h2>Zoho Work Mode Bypass</h2>
    <div class="form-row">
        <span class="caption">From date (yyyy-MM-dd)</span>
        <asp:TextBox ID="txtFromDate" runat="server" MaxLength="10" />
    </div>
    <div class="form-row">
        <span class="caption">To date (yyyy-MM-dd)</span>
        <asp:TextBox ID="txtToDate" runat="server" MaxLength="10" />
    </div>
    <div class="form-row">
        <span class="caption">Employee ID or Zoho ID</span>
        <asp:TextBox ID="txtEmployeeId" runat="server" MaxLength="100" />
    </div>
    <asp:Button ID="btnView" runat="server" Text="View" OnClick="btnView_Click" />
    <asp:Button ID="btnExport" runat="server" Text="Export CSV" OnClick="btnExport_Click" />
    <asp:Label ID="lblMessage" runat="server" CssClass="message" EnableViewState="false" />
    <asp:Label ID="lblSummary" runat="server" CssClass="summary" />
    <asp:GridView ID="grdPunches" runat="server" CssClass="grid" AutoGenerateColumns="true" EmptyDataText="No punches collected from Zoho in this range." />
</asp:Content>
