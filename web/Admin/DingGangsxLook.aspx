<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_DingGangsxLook" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>定岗实习推荐标准</title></head>
<body>
<form id="form1" runat="server">
<h3>定岗实习推荐标准</h3>
<asp:TextBox ID="txtDGXZTJ" runat="server" TextMode="MultiLine" ReadOnly="true" Rows="20" Columns="80" />
</form>
</body>
</html>
