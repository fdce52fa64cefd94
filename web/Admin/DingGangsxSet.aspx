<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_DingGangsxSet" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>设置定岗实习推荐标准</title></head>
<body>
<form id="form1" runat="server">
<h3>设置定岗实习推荐标准</h3>
<asp:TextBox ID="txtDGXZTJ" runat="server" TextMode="MultiLine" Rows="20" Columns="80" /><br />
<asp:Button ID="btnSubmit" runat="server" Text="保存" OnClick="btnSubmit_Click" />
</form>
</body>
</html>
