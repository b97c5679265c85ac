<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="Login" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Sign in - Time and Attendance</title>
    <link href="~/Styles/Grid.css" rel="stylesheet" type="text/css" />
</head>
<body>
    <form id="form1" runat="server">
        <div class="login">
            <h2>Sign in</h2>
            <div class="form-row">
                <asp:Label ID="lblUserName" runat="server" AssociatedControlID="txtUserName" Text="User name" />
                <asp:TextBox ID="txtUserName" runat="server" MaxLength="100" />
            </div>
            <div class="form-row">
                <asp:Label ID="lblPassword" runat="server" AssociatedControlID="txtPassword" Text="Password" />
                <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" MaxLength="100" />
            </div>
            <asp:Button ID="btnLogin" runat="server" Text="Sign in" OnClick="btnLogin_Click" />
            <asp:Label ID="lblMessage" runat="server" CssClass="message" />
        </div>
    </form>
</body>
</html>
