<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_Department" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>系部设置</title>
<script src="../js/list.js"></script>
</head>
<body>
<h3>系部设置</h3>
<div id="list"></div>
<p><button id="btnAdd" onclick="list.edit()">添加</button> <button id="btnDelete" onclick="list.remove()">删除所选</button></p>
<div id="form" style="display:none">
系部名称 <input id="DepartmentName" /> 备注 <input id="Beizhu" size="40" />
<button onclick="list.save()">保存</button> <button onclick="show('form', false)">取消</button>
</div>
<script>
<%= pmtlist %>
var list = new ListPage('Department.ashx', <%= PageCount %>, 'CID', [['DepartmentName', '系部名称'], ['Beizhu', '备注']], 'list', 'form', DepartEdit);
show('btnAdd', DepartInsert);
show('btnDelete', DepartDelete);
list.load(1);
</script>
</body>
</html>
