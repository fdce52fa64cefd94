<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_Databasebackup" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>数据库备份与还原</title></head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
<h3>数据库备份</h3>
<asp:Button ID="BtnBackup" runat="server" Text="备份并下载" OnClick="BtnBackup_Click" />
<h3>数据库还原</h3>
<asp:FileUpload ID="FileUpload1" runat="server" />
<asp:Button ID="btnBack" runat="server" Text="还原" OnClick="btnBack_Click" OnClientClick="return confirm('还原会覆盖现有数据，确定吗？');" />
</form>
</body>
</html>
