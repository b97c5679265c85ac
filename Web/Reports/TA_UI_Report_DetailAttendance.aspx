<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" AutoEventWireup="true" CodeBehind="TA_UI_Report_DetailAttendance.aspx.cs" Inherits="Reports_TA_UI_Report_DetailAttendance" Title="Detailed Attendance" %>
<%@ Register Assembly="TA.Web" Namespace="DevExpress.Web" TagPrefix="dx" %>
<asp:Content ID="Content1" ContentPlaceHolderID="BodyContentPH" runat="server">
    <style type="text/css">
        .form-row.datefilter label { width: auto; margin-right: 12px; }
    </style>
    <%-- Hidden when the page is opened in the popup master (Source=Email). --%>
    <div id="conHeader" runat="server">
        <h2><asp:Label ID="lblDetailedAttendanceReport" runat="server" /></h2>
        <asp:SiteMapPath ID="site" runat="server" />
    </div>
    <h3><asp:Label ID="lblFilter" runat="server" /></h3>
    <%-- The employee choice; an individual user sees only their own record. --%>
    <asp:PlaceHolder ID="PlaceHolderDetailedAttendance" runat="server" />
    <div id="divEmployeeDetails" runat="server">
        <div class="form-row">
            <asp:Label ID="lblEmployeeName" runat="server" AssociatedControlID="txtEmployeeName" />
            <asp:TextBox ID="txtEmployeeName" runat="server" MaxLength="200" />
        </div>
        <div class="form-row">
            <asp:Label ID="lblEmployeeId" runat="server" AssociatedControlID="txtEmpId" />
            <asp:TextBox ID="txtEmpId" runat="server" MaxLength="4000" />
        </div>
    </div>
    <div class="form-row">
        <asp:Label ID="lblEmpSwipe" runat="server" AssociatedControlID="txtSwipeCard" />
        <asp:TextBox ID="txtSwipeCard" runat="server" MaxLength="50" />
    </div>
    <div class="form-row">
        <asp:Label ID="lblEmpCategory" runat="server" AssociatedControlID="ddlEmpCatagory" />
        <%-- Item 0 (no filter) is captioned by LoadStrings; the categories are bound after it. --%>
        <asp:DropDownList ID="ddlEmpCatagory" runat="server" AppendDataBoundItems="true">
            <asp:ListItem Text="Select" Value="0" />
        </asp:DropDownList>
    </div>
    <div class="form-row">
        <asp:Label ID="lblEmpType" runat="server" AssociatedControlID="ddlEmpType" />
        <asp:DropDownList ID="ddlEmpType" runat="server" AppendDataBoundItems="true">
            <asp:ListItem Text="Select" Value="0" />
        </asp:DropDownList>
    </div>
    <div class="form-row">
        <asp:Label ID="lblDesignation" runat="server" AssociatedControlID="ddlDesignation" />
        <asp:DropDownList ID="ddlDesignation" runat="server" AppendDataBoundItems="true">
            <asp:ListItem Text="All" Value="0" />
        </asp:DropDownList>
    </div>
    <div class="form-row">
        <asp:Label ID="lblGender" runat="server" AssociatedControlID="ddlGender" />
        <%-- The order Both, Male, Female is the one LoadStrings captions by index. --%>
        <asp:DropDownList ID="ddlGender" runat="server">
            <asp:ListItem Text="Both" Value="0" />
            <asp:ListItem Text="Male" Value="M" />
            <asp:ListItem Text="Female" Value="F" />
        </asp:DropDownList>
    </div>
    <%-- The dates; hidden for an e-mail schedule, which runs on its own period. --%>
    <div id="divdateTime" runat="server">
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
    </div>
    <div class="form-row">
        <asp:RadioButton ID="rbtNormalReport" runat="server" GroupName="ReportType" Checked="true" Text="Normal" />
        <asp:HiddenField ID="Hidden1" runat="server" />
        <asp:HiddenField ID="hdnReportFilters" runat="server" />
    </div>
    <table>
        <tr id="trView" runat="server">
            <td>
                <asp:LinkButton ID="btn_View" runat="server" OnClick="btn_View_Click" />
                <asp:LinkButton ID="lnkbtnGrid" runat="server" Text="Grid" OnClick="lnkbtnGrid_Click" />
                <asp:LinkButton ID="btn_Export" runat="server" OnClick="btn_Export_Click" />
                <asp:LinkButton ID="btn_EporttoXML" runat="server" OnClick="btn_XMl_Click" />
            </td>
        </tr>
        <tr id="trSave" runat="server">
            <td>
                <asp:LinkButton ID="btnSave" runat="server" OnClick="btnSave_Click" />
                <asp:LinkButton ID="btnBack" runat="server" OnClick="btnBack_Click" CausesValidation="false" />
            </td>
        </tr>
    </table>
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" CssClass="message" DisplayMode="SingleParagraph" />
    <div class="form-row">
        <%-- The grid's layouts (gvData_CustomCallback): the groupings of ApplyLayout. --%>
        Layout:
        <a href="javascript:void(window.gvData && gvData.PerformCallback('0'))">Month</a> |
        <a href="javascript:void(window.gvData && gvData.PerformCallback('1'))">Employee, Month</a> |
        <a href="javascript:void(window.gvData && gvData.PerformCallback('2'))">Month, Employee</a> |
        <a href="javascript:void(window.gvData && gvData.PerformCallback('3'))">Employee, Month, Shift</a> |
        <a href="javascript:void(window.gvData && gvData.PerformCallback('4'))">Month, Employee, Shift</a>
        <asp:Label ID="lblmanual" runat="server" Text="Choose a layout to group the rows." />
    </div>
    <div class="form-row">
        <asp:LinkButton ID="lnkbtnExpand" runat="server" Text="Expand all" Visible="false" OnClientClick="gvData.ExpandAll(); return false;" />
        <asp:LinkButton ID="lnkbtnCollapse" runat="server" Text="Collapse all" Visible="false" OnClientClick="gvData.CollapseAll(); return false;" />
        <asp:LinkButton ID="btnCustWindow" runat="server" Text="Columns" Visible="false" OnClientClick="gvData.ShowCustomizationWindow(); return false;" />
        <asp:LinkButton ID="lnktbnexcel" runat="server" Text="Excel" CommandName="excel" Visible="false" OnClick="btnExport_Click" CausesValidation="false" />
        <asp:LinkButton ID="lnkbtnpdf" runat="server" Text="PDF" CommandName="pdf" Visible="false" OnClick="btnExport_Click" CausesValidation="false" />
        <asp:LinkButton ID="lnbtnClear" runat="server" Text="Clear" Visible="false" OnClick="lnbtnClear_Click" CausesValidation="false" />
    </div>
    <dx:ASPxGridView ID="gvData" runat="server" ClientInstanceName="gvData" Visible="false" OnCustomCallback="gvData_CustomCallback" />
    <dx:ASPxGridViewExporter ID="ASPxGridViewExporter1" runat="server" GridViewID="gvData" />
</asp:Content>
