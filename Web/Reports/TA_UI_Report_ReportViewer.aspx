<%@ Page Language="C#" MasterPageFile="~/Reports/TA_Popup_Report_MasterPage.master" AutoEventWireup="true" CodeBehind="TA_UI_Report_ReportViewer.aspx.cs" Inherits="Reports_ReportViewer" Title="Report Viewer" %>
<%@ Register Assembly="TA.Web" Namespace="CrystalDecisions.Web" TagPrefix="CR" %>
<asp:Content ID="Content1" ContentPlaceHolderID="BodyContentPH" runat="server">
    <CR:CrystalReportViewer ID="CrystalReportViewer1" runat="server" />
</asp:Content>
