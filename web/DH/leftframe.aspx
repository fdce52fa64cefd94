<%@ Page Language="C#" AutoEventWireup="true" Inherits="DH_leftframe" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>菜单</title>
<script src="../js/outlook.js"></script>
</head>
<body>
<p><a href="../Exit.aspx" target="_top">退出登录</a></p>
<div id="menu"></div>
<script>
var t;
<%= builderPurview() %>
outlookbar.show(document.getElementById('menu'));
</script>
</body>
</html>
