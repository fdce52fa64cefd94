<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_Class" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>班级管理</title>
<script src="../js/list.js"></script>
</head>
<body>
<h3>班级管理</h3>
<div id="list"></div>
<p><button id="btnAdd" onclick="list.edit()">添加</button> <button id="btnDelete" onclick="list.remove()">删除所选</button></p>
<div id="form" style="display:none">
学制 <input id="LearnLevel" size="8" /> 班级名称 <input id="ClassName" />
班主任 <select id="ClassTeacher"><%= UserList %></select>
系部 <select id="Department"><%= departmentList %></select>
备注 <input id="beizhu" />
<button onclick="list.save()">保存</button> <button onclick="show('form', false)">取消</button>
</div>
<script>
<%= pviewlist %>
var list = new ListPage('Class.ashx', <%= PageCount %>, 'ClassID',
    [['LearnLevel', '学制'], ['ClassName', '班级名称'], ['ClassTeacher', '班主任'], ['department', '系部'], ['beizhu', '备注']],
    'list', 'form', ClassEdit);
show('btnAdd', ClassAdd);
show('btnDelete', ClassDelete);
list.load(1);
</script>
</body>
</html>
