<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" AutoEventWireup="true" CodeBehind="TA_UI_Report_ZohoConsolidatedAttendance.aspx.cs" Inherits="Reports_TA_UI_Report_ZohoConsolidatedAttendance" Title="Zoho Consolidated Attendance" %>
<asp:Content ID="Content1" ContentPlaceHolderID="BodyContentPH" runat="server">
    <h2>Zoho Consolidated Attendance</h2>
    <div class="form-row">
        <asp:Label ID="lblFrom" runat="server" AssociatedControlID="txtFromDate" Text="From date (yyyy-MM-dd)" />
        <asp:TextBox ID="txtFromDate" runat="server" MaxLength="10" />
    </div>
    <div class="form-row">
        <asp:Label ID="lblTo" runat="server" AssociatedControlID="txtToDate" Text="To date (yyyy-MM-dd)" />
        <asp:TextBox ID="txtToDate" runat="server" MaxLength="10" />
    </div>
    <div class="form-row">
        <asp:Label ID="lblEmployee" runat="server" AssociatedControlID="txtEmployeeCode" Text="Employee ID or Zoho ID" />
        <asp:TextBox ID="txtEmployeeCode" runat="server" MaxLength="100" />
    </div>
    <asp:Button ID="btnView" runat="server" Text="View" OnClick="btnView_Click" />
    <asp:Button ID="btnExport" runat="server" Text="Export CSV" OnClick="btnExport_Click" />
    <asp:Label ID="lblMessage" runat="server" CssClass="message" />
    <asp:Label ID="lblSummary" runat="server" CssClass="summary" />
    <asp:GridView ID="grdAttendance" runat="server" CssClass="grid" AutoGenerateColumns="true" EmptyDataText="No Zoho employee-days in this range." />
</asp:Content>
