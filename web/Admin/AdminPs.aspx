<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_AdminPs" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>登录密码修改</title></head>
<body>
<form id="form1" runat="server">
<h3>登录密码修改</h3>
<table>
<tr><td>用户名</td><td><asp:TextBox ID="txtUsername" runat="server" /></td></tr>
<tr><td>原密码</td><td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></td></tr>
<tr><td>新密码</td><td><asp:TextBox ID="txtNewPassword" runat="server" TextMode="Password" /></td></tr>
<tr><td>确认新密码</td><td><asp:TextBox ID="txtNewPasswordTow" runat="server" TextMode="Password" /></td></tr>
<tr><td></td><td><asp:Button ID="btnSubmit" runat="server" Text="修改" OnClick="btnSubmit_Click" /></td></tr>
</table>
</form>
</body>
</html>
