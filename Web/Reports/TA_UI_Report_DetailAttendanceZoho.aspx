<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" AutoEventWireup="true" CodeBehind="TA_UI_Report_DetailAttendanceZoho.aspx.cs" Inherits="Reports_TA_UI_Report_DetailAttendanceZoho" Title="Detailed Attendance (Zoho)" %>
<asp:Content ID="Content1" ContentPlaceHolderID="BodyContentPH" runat="server">
    <style type="text/css">
        .tiles { margin: 8px 0; }
        .tiles a { display: inline-block; width: 130px; margin-right: 8px; padding: 8px; border: 1px solid #c8d0da; background: #f5f8fb; color: #2b4a6f; text-decoration: none; }
        .tiles a b { display: block; font-size: 20px; }
        .tiles a.on { background: #2b4a6f; color: #fff; }
        .st-ok { background: #dff3e3; }
        .st-wfh { background: #dde9fb; }
        .st-warn { background: #fff2cc; }
        .st-bad { background: #fbdcdc; }
        .st-off { background: #eeeeee; }
        .record { border: 1px solid #c8d0da; padding: 8px 16px; margin: 8px 0; width: 480px; }
        .record dt { float: left; clear: left; width: 140px; font-weight: bold; }
        .record dd { margin-left: 150px; }
    </style>
    <h2>Detailed Attendance (Zoho)</h2>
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
        <asp:TextBox ID="txtEmployeeCode" runat="server" MaxLength="100" />
    </div>
    <div class="form-row">
        <span class="caption">Expected work mode</span>
        <asp:DropDownList ID="ddlMode" runat="server">
            <asp:ListItem Text="All" Value="" />
            <asp:ListItem Text="WFO" Value="WFO" />
            <asp:ListItem Text="WFH" Value="WFH" />
        </asp:DropDownList>
    </div>
    <asp:Button ID="btnView" runat="server" Text="View" OnClick="btnView_Click" />
    <asp:Button ID="btnExport" runat="server" Text="Export CSV" OnClick="btnExport_Click" />
    <div id="divTiles" runat="server" class="tiles" visible="false">
        <asp:LinkButton ID="lnkPresent" runat="server" OnCommand="Tile_Command" CommandArgument="Present" />
        <asp:LinkButton ID="lnkWfh" runat="server" OnCommand="Tile_Command" CommandArgument="WFH" />
        <asp:LinkButton ID="lnkBypassed" runat="server" OnCommand="Tile_Command" CommandArgument="Bypassed" />
        <asp:LinkButton ID="lnkLeave" runat="server" OnCommand="Tile_Command" CommandArgument="Leave" />
        <asp:LinkButton ID="lnkAbsent" runat="server" OnCommand="Tile_Command" CommandArgument="Absent" />
        <asp:LinkButton ID="lnkOff" runat="server" OnCommand="Tile_Command" CommandArgument="Weekly Off" />
    </div>
    <asp:Panel ID="pnlRecord" runat="server" CssClass="record" Visible="false">
        <asp:Literal ID="litRecord" runat="server" />
        <asp:Button ID="btnClose" runat="server" Text="Close" OnClick="btnClose_Click" />
    </asp:Panel>
    <%-- The Status column must stay at index 9: the code-behind colours it by that index. --%>
    <asp:GridView ID="grdDaily" runat="server" CssClass="grid" AutoGenerateColumns="false" DataKeyNames="EmployeeCode,AttendanceDate"
        OnRowDataBound="grdDaily_RowDataBound" OnRowCommand="grdDaily_RowCommand" EmptyDataText="No Zoho employee-days in this range.">
        <Columns>
            <asp:ButtonField ButtonType="Button" CommandName="Rec" Text="Record" />
            <asp:BoundField DataField="EmployeeCode" HeaderText="Employee ID" />
            <asp:BoundField DataField="Employee" HeaderText="Name" />
            <asp:BoundField DataField="ZohoEmployeeId" HeaderText="Zoho ID" />
            <asp:BoundField DataField="AttendanceDate" HeaderText="Date" DataFormatString="{0:dd-MMM-yyyy ddd}" />
            <asp:BoundField DataField="ExpectedMode" HeaderText="Expected mode" />
            <asp:BoundField DataField="InTime" HeaderText="In" DataFormatString="{0:HH:mm}" />
            <asp:BoundField DataField="OutTime" HeaderText="Out" DataFormatString="{0:HH:mm}" />
            <asp:BoundField DataField="WorkHours" HeaderText="Hours" />
            <asp:BoundField DataField="Status" HeaderText="Status" />
            <asp:BoundField DataField="BypassedPunches" HeaderText="Bypassed punches" />
            <asp:BoundField DataField="WfhRequestStatus" HeaderText="WFH request" />
            <asp:BoundField DataField="ZohoLeave" HeaderText="Zoho leave" />
            <asp:BoundField DataField="Regularized" HeaderText="Regularized" />
            <asp:BoundField DataField="Remark" HeaderText="Remark" />
        </Columns>
    </asp:GridView>
</asp:Content>
