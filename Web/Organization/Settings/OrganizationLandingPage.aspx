<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" AutoEventWireup="true" Inherits="Base.BasePage" Title="Organization" %>
<asp:Content ID="Content1" ContentPlaceHolderID="BodyContentPH" runat="server">
    <h2>Organization</h2>
    <ul class="links">
        <li><a href="ZohoApiConfiguration.aspx">Org Settings - Zoho API</a></li>
    </ul>
</asp:Content>
