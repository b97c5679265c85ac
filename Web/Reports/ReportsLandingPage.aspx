<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" AutoEventWireup="true" Inherits="Base.BasePage" Title="Reports" %>
<asp:Content ID="Content1" ContentPlaceHolderID="BodyContentPH" runat="server">
    <h2>Reports</h2>
    <ul class="links">
        <li><a href="TA_UI_Report_ZohoWorkModeBypass.aspx">Zoho Work Mode Bypass</a></li>
        <li><a href="TA_UI_Report_DetailAttendance.aspx">Detailed Attendance</a></li>
        <li><a href="TA_UI_Report_DetailAttendanceZoho.aspx">Detailed Attendance (Zoho)</a></li>
        <li><a href="TA_UI_Report_ZohoConsolidatedAttendance.aspx">Zoho Consolidated Attendance</a></li>
        <li><a href="TA_UI_Report_AuditTrail.aspx">Audit Trail</a></li>
    </ul>
</asp:Content>
