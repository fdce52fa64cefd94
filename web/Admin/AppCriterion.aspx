<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_AppCriterion" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>评价标准设置</title>
<script src="../js/list.js"></script>
</head>
<body>
<h3>评价标准设置</h3>
<div id="list"></div>
<p><button id="btnAdd" onclick="list.edit()">添加</button> <button id="btnDelete" onclick="list.remove()">删除所选</button></p>
<div id="form" style="display:none">
评价标准 <input id="Criterion" size="60" />
<button onclick="list.save()">保存</button> <button onclick="show('form', false)">取消</button>
</div>
<script>
<%= pviewlist %>
var list = new ListPage('AppCriterion.ashx', <%= PageCount %>, 'CID', [['Criterion', '评价标准']], 'list', 'form', AppEdit);
show('btnAdd', AppAdd);
show('btnDelete', AppDelete);
list.load(1);
</script>
</body>
</html>
