<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" AutoEventWireup="true" CodeBehind="TA_UI_Report_AuditTrail.aspx.cs" Inherits="Reports_TA_UI_Report_AuditTrail" Title="Audit Trail" %>
<asp:Content ID="Content1" ContentPlaceHolderID="BodyContentPH" runat="server">
    <style type="text/css">
        .form-row.datefilter label { width: auto; margin-right: 12px; }
    </style>
    <h2><asp:Label ID="lblAuditTrailReport" runat="server" /></h2>
    <asp:SiteMapPath ID="site" runat="server" />
    <h3><asp:Label ID="lblFilter" runat="server" /></h3>
    <div class="form-row">
        <asp:Label ID="lblPageName" runat="server" AssociatedControlID="ddlTableName" />
        <%-- Item 0 is "All" (no filter); the table descriptions of the audit trail are bound after it. --%>
        <asp:DropDownList ID="ddlTableName" runat="server" AppendDataBoundItems="true">
            <asp:ListItem Text="All" Value="" />
        </asp:DropDownList>
        <asp:HiddenField ID="Hidden1" runat="server" />
    </div>
    <div class="form-row">
        <asp:Label ID="lblOperation" runat="server" AssociatedControlID="ddlOperation" />
        <%-- The order All, Insert, Update, Delete is the one LoadStrings captions by index. --%>
        <asp:DropDownList ID="ddlOperation" runat="server">
            <asp:ListItem Text="All" Value="" />
            <asp:ListItem Text="Insert" Value="Insert" />
            <asp:ListItem Text="Update" Value="Update" />
            <asp:ListItem Text="Delete" Value="Delete" />
        </asp:DropDownList>
    </div>
    <div class="form-row datefilter">
        <asp:Label ID="lblDateFilter" runat="server" CssClass="caption" />
        <%-- Each choice but Custom fills the two dates (SetDateFilter in Scripts/Common.js). --%>
        <asp:RadioButton ID="rbCustom" runat="server" GroupName="DateFilter" />
        <asp:RadioButton ID="rbpreviousweek" runat="server" GroupName="DateFilter" onclick="SetDateFilter('PreviousWeek');" />
        <asp:RadioButton ID="rbThisweek" runat="server" GroupName="DateFilter" onclick="SetDateFilter('ThisWeek');" />
        <asp:RadioButton ID="rbpreviousMonth" runat="server" GroupName="DateFilter" onclick="SetDateFilter('PreviousMonth');" />
        <asp:RadioButton ID="rbThisMonth" runat="server" GroupName="DateFilter" Checked="true" onclick="SetDateFilter('ThisMonth');" />
    </div>
    <div class="form-row">
        <asp:Label ID="lblTimePeriod" runat="server" />
    </div>
    <div class="form-row">
        <asp:Label ID="lblFrom" runat="server" AssociatedControlID="txtFromDate" />
        <asp:TextBox ID="txtFromDate" runat="server" MaxLength="10" />
        <asp:CustomValidator ID="cus_FromDate" runat="server" ControlToValidate="txtFromDate" OnServerValidate="ValidateFromDate" Display="None" />
        <asp:RequiredFieldValidator ID="reqFromDate" runat="server" ControlToValidate="txtFromDate" Display="None" />
    </div>
    <div class="form-row">
        <asp:Label ID="lblTo" runat="server" AssociatedControlID="txtToDate" />
        <asp:TextBox ID="txtToDate" runat="server" MaxLength="10" />
        <asp:CustomValidator ID="cus_ToDate" runat="server" ControlToValidate="txtToDate" OnServerValidate="ValidateToDate" Display="None" />
        <asp:CustomValidator ID="cus_ComToDate" runat="server" ControlToValidate="txtToDate" OnServerValidate="CompareDate" Display="None" />
        <asp:RequiredFieldValidator ID="reqToDate" runat="server" ControlToValidate="txtToDate" Display="None" />
    </div>
    <asp:LinkButton ID="btn_View" runat="server" OnClick="btn_View_Click" />
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" CssClass="message" DisplayMode="SingleParagraph" />
</asp:Content>
