<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" AutoEventWireup="true" CodeBehind="ZohoApiConfiguration.aspx.cs" Inherits="Organization_Settings_ZohoApiConfiguration" Title="Org Settings - Zoho API" %>
<asp:Content ID="Content1" ContentPlaceHolderID="BodyContentPH" runat="server">
    <style type="text/css">
        .zc-card { border: 1px solid #c8d0da; margin: 0 0 16px 0; padding: 8px 16px 12px 16px; max-width: 1000px; }
        .zc-card h3 { margin: 4px 0 8px 0; color: #2b4a6f; }
        .zc-sub { font-weight: bold; margin: 12px 0 6px 0; border-bottom: 1px solid #e8eef5; }
        .zc-row { display: flex; margin-bottom: 6px; }
        .zc-label { width: 280px; padding-top: 3px; }
        .zc-input { flex: 1; }
        .zc-input .form-control { width: 100%; box-sizing: border-box; }
        .zc-input-sm .form-control { width: 180px; }
        .zc-hint { color: #666; font-size: 11px; margin-top: 2px; }
        .zc-req { color: #b00020; }
        .zc-date-pick { margin-left: 4px; width: 24px; }
        .zc-buttons { margin-top: 8px; }
        .zc-modules td, .zc-modules th { vertical-align: top; }
        .label { display: inline-block; padding: 1px 6px; border-radius: 3px; color: #fff; font-size: 11px; }
        .label-success { background: #2e7d32; }
        .label-danger { background: #b00020; }
        .label-default { background: #777; }
        .text-muted { color: #777; }
    </style>
    <h2>Org Settings - Zoho API</h2>
    <asp:SiteMapPath ID="site" runat="server" />

    <div class="zc-card">
        <h3>Connection</h3>
        <asp:PlaceHolder ID="phConnection" runat="server" />
        <div class="zc-sub">Credentials (Zoho API console, self client)</div>
        <div class="zc-row"><div class="zc-label">Client ID <span class="zc-req">*</span></div>
            <div class="zc-input"><asp:TextBox ID="txtClientId" runat="server" CssClass="form-control" MaxLength="300" /></div></div>
        <div class="zc-row"><div class="zc-label">Client Secret <span class="zc-req">*</span></div>
            <div class="zc-input"><asp:TextBox ID="txtClientSecret" runat="server" CssClass="form-control" TextMode="Password" MaxLength="300" autocomplete="off" /></div></div>
        <div class="zc-row"><div class="zc-label">Refresh Token <span class="zc-req">*</span></div>
            <div class="zc-input"><asp:TextBox ID="txtRefreshToken" runat="server" CssClass="form-control" TextMode="Password" MaxLength="300" autocomplete="off" /></div></div>
        <div class="zc-row"><div class="zc-label">State</div>
            <div class="zc-input"><asp:Label ID="lblSharedState" runat="server" /></div></div>
        <div class="zc-buttons"><asp:Button ID="btnTestShared" runat="server" Text="Test" OnClick="btnTestShared_Click" /></div>
    </div>

    <div class="zc-card">
        <h3>Modules</h3>
        <asp:Repeater ID="rptModules" runat="server" OnItemDataBound="rptModules_ItemDataBound" OnItemCommand="rptModules_ItemCommand">
            <HeaderTemplate>
                <table class="grid zc-modules">
                    <tr><th>Module</th><th>Required scope</th><th>Enabled</th><th>Token and scope</th><th></th></tr>
            </HeaderTemplate>
            <ItemTemplate>
                    <tr>
                        <td><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("ModuleName"))) %></td>
                        <td><code><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("RequiredScope"))) %></code></td>
                        <td><asp:CheckBox ID="chkEnabled" runat="server" /></td>
                        <td><asp:Label ID="lblModState" runat="server" /></td>
                        <td><asp:Button ID="btnModTest" runat="server" Text="Test" CommandName="Test" CommandArgument='<%# Eval("ModuleCode") %>' /></td>
                    </tr>
            </ItemTemplate>
            <FooterTemplate>
                </table>
            </FooterTemplate>
        </asp:Repeater>
    </div>

    <div class="zc-card">
        <h3>Collection</h3>
        <asp:PlaceHolder ID="phCollection" runat="server" />
        <div class="zc-sub">Collection checkpoint</div>
        <div class="zc-row"><div class="zc-label">Last sync</div>
            <div class="zc-input"><asp:Label ID="lblLastSync" runat="server" /></div></div>
        <div class="zc-row"><div class="zc-label">Collect again from</div>
            <div class="zc-input zc-input-sm"><asp:TextBox ID="txtResetFrom" runat="server" CssClass="form-control zc-date" MaxLength="10" />
                <asp:Button ID="btnResetCheckpoint" runat="server" Text="Reset checkpoint" OnClick="btnResetCheckpoint_Click" />
                <div class="zc-hint">The next collection cycle reads again from this date (today or earlier).</div></div></div>
    </div>

    <asp:Panel ID="pnlWfh" runat="server" CssClass="zc-card">
        <h3>Work from home</h3>
        <asp:PlaceHolder ID="phWfh" runat="server" />
    </asp:Panel>

    <div class="zc-card">
        <h3>Clock IN / OUT push</h3>
        <asp:PlaceHolder ID="phPush" runat="server" />
    </div>

    <asp:Panel ID="pnlLeave" runat="server" CssClass="zc-card">
        <h3>Leave</h3>
        <asp:PlaceHolder ID="phLeave" runat="server" />
    </asp:Panel>

    <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />

    <script type="text/javascript">
        // Date fields (zc-date) are typed in the user's format; the calendar button beside each
        // writes the picked day in that format. Time fields (zc-time) show HH:mm.
        (function () {
            var format = '<%= HttpUtility.JavaScriptStringEncode(PickerDateFormat) %>';
            var inputs = document.querySelectorAll('input.zc-date');
            for (var i = 0; i < inputs.length; i++) {
                (function (box) {
                    box.placeholder = format;
                    if (box.disabled) return;
                    var pick = document.createElement('input');
                    pick.type = 'date';
                    pick.className = 'zc-date-pick';
                    pick.title = 'Pick a date';
                    pick.onchange = function () {
                        var p = pick.value.split('-');
                        if (p.length == 3) box.value = format.replace('YYYY', p[0]).replace('MM', p[1]).replace('DD', p[2]);
                    };
                    box.parentNode.insertBefore(pick, box.nextSibling);
                })(inputs[i]);
            }
            var times = document.querySelectorAll('input.zc-time');
            for (var j = 0; j < times.length; j++) times[j].placeholder = 'HH:mm';
        })();
    </script>
</asp:Content>
