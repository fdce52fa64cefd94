<%@ Page Language="C#" AutoEventWireup="true" Inherits="_Default" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>学生成长记录 - 登录</title></head>
<body>
<form id="form1" runat="server">
<h2>学生成长记录</h2>
<table>
<tr><td>用户名</td><td><asp:TextBox ID="txtUsername" runat="server" /></td></tr>
<tr><td>密码</td><td><asp:TextBox ID="txtpassword" runat="server" TextMode="Password" /></td></tr>
<tr><td>验证码</td><td><asp:TextBox ID="txtYZM" runat="server" Width="60" />
<img src="CheckCode.aspx" alt="验证码" title="看不清，换一张" onclick="this.src='CheckCode.aspx?'+Math.random()" /></td></tr>
<tr><td></td><td><asp:Button ID="btn_sumbit" runat="server" Text="登录" OnClick="btn_sumbit_Click" /></td></tr>
</table>
</form>
</body>
</html>
